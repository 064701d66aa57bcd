/*
 * Drives a tank with forward speed and turning. Move records the input and ramps currentSpeed up
 * or down. FixedUpdate sets the velocity along the body's up axis and rotates the body by the
 * horizontal input.
 */
using UnityEngine;

public class TankMover : MonoBehaviour
{
    public Rigidbody2D rb;

    Vector2 movementVector;

    float maxSpeed = 15f;
    public float currentSpeed;
    public float rotSpeed = 150f;
    public float acc = 15f;
    public float deacc = 10f;
    public float currentForwardDirection = 1f;

    private void Awake()
    {
        rb = GetComponentInParent<Rigidbody2D>();
    }

    public void Move(Vector2 movementVec)
    {
        movementVector = movementVec;
        CalculateSpeed();

        if (movementVector.y > 0)
        {
            currentForwardDirection = 1f;
        }
        else if (movementVector.y < 0)
        {
            currentForwardDirection = -1f;
        }
    }

    public void SetMaxSpeed(float newMaxSpeed)
    {
        maxSpeed = newMaxSpeed;
    }

    public float GetMaxSpeed()
    {
        return maxSpeed;
    }

    void CalculateSpeed()
    {
        // Forward or back input accelerates by acc per second and releasing slows by deacc; the
        // clamp keeps speed between 0 and maxSpeed.
        if (Mathf.Abs(movementVector.y) > 0)
        {
            currentSpeed += acc * Time.deltaTime;
        }
        else
        {
            currentSpeed -= deacc * Time.deltaTime;
        }

        currentSpeed = Mathf.Clamp(currentSpeed, 0f, maxSpeed);

        // Turn rate follows max speed, so the double-speed boost also turns faster: 15 gives 150
        // and 37.5 gives 375 degrees per second.
        rotSpeed = maxSpeed * 10f;
    }

    private void FixedUpdate()
    {
        // The sign comes from the last non-zero y, so after release the tank coasts the way it was
        // going. The fixedDeltaTime factor makes a speed of 15 into 0.3 units per second at a 0.02
        // s step.
        rb.velocity = transform.up * currentSpeed * currentForwardDirection * Time.fixedDeltaTime;

        // The negative sign makes positive horizontal input turn clockwise.
        rb.MoveRotation(transform.rotation * Quaternion.Euler(0f, 0f, (-movementVector.x * rotSpeed) * Time.fixedDeltaTime));
    }


}
