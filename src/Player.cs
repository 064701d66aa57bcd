/*
 * Moves a top-down character in four directions. Update reads the raw axes, keeps only one axis
 * when both are held, and chooses or pauses animations. FixedUpdate moves the Rigidbody2D by the
 * stored direction, snapped to a 0.01 grid. Contact with objects named Explosion or EnemyBullet
 * lowers health through GameController; Space only logs a message.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public GameController gameMain;
    public GameObject Bullet;

    Animator anim;
    SpriteRenderer spr;
    Rigidbody2D rb;

    Vector2 movementDirection;
    Vector2 lastMovementDirection = new Vector2(1, 0);
    float movementSpeed = 0.5f;
    float animationSpeed = 0.15f;
    /// <summary>
    /// True when the horizontal axis was pressed before the vertical one; it decides which axis
    /// wins when both are held.
    /// </summary>
    bool isHoriFirst = true;

    string bulletName = "PlayerBullet";

    private void Start()
    {
        anim = GetComponent<Animator>();
        spr = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        Movement();
        Firing();
        Animate();
    }

    private void Firing()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Debug.Log("Fire " + bulletName + "!!!");
        }
    }

    private void Animate ()
    {
        // Non-zero means the last move was horizontal.
        float lastHorizontal = lastMovementDirection.x;

        // Horizontal Movement
        if (lastHorizontal != 0)
        {
            // lastMovementDirection keeps the last non-zero input, so the facing survives when
            // input stops; the sprite flips when that input pointed left.
            spr.flipX = lastHorizontal < 0;

            bool isMoving = movementDirection.x != 0;
            anim.Play("Base Layer.MoveHori");
            
            if (isMoving)
            {
                anim.speed = animationSpeed;
            }
            else
            {
                // Speed 0 freezes the current frame, leaving the character standing in its last
                // pose.
                anim.speed = 0;
            }
        }
        // Vertical Movement
        else
        {
            spr.flipX = false;
            bool isMoving = movementDirection.y != 0;
            if (lastMovementDirection.y > 0)
            {
                anim.Play("Base Layer.MoveUp");
            }
            else
            {
                anim.Play("Base Layer.MoveDown");
            }
            if (isMoving)
            {
                anim.speed = animationSpeed;
            }
            else
            {
                anim.speed = 0;
            }
        }
    }

    private void Movement ()
    {
        float horizontalAxis = Input.GetAxisRaw("Horizontal");
        float verticalAxis = Input.GetAxisRaw("Vertical");

        // If button is maintained
        if (horizontalAxis != 0 && verticalAxis != 0)
        {
            // Holding right and then pressing up keeps moving right until right is released. The
            // first-held axis wins, so movement is never diagonal.
            if (isHoriFirst)
            {
                verticalAxis = 0;
            }
            else
            {
                horizontalAxis = 0;
            }
        }

        // If buttons are pressed and double inputs are off
        else if (horizontalAxis != 0 && verticalAxis == 0 && !isHoriFirst)
        {
            isHoriFirst = true;
        }
        else if (horizontalAxis == 0 && verticalAxis != 0 && isHoriFirst)
        {
            isHoriFirst = false;
        }


        // Only non-zero input updates the facing, so standing still keeps the last direction.
        if (horizontalAxis != 0 || verticalAxis != 0)
        {
            lastMovementDirection = new Vector2(horizontalAxis, verticalAxis);
        }

        movementDirection = new Vector2(horizontalAxis, verticalAxis);
    }

    private void FixedUpdate()
    {
        // At 0.5 units per second and a 0.02 s step, each step moves 0.01, exactly the snap size.
        Vector2 movement = rb.position + movementDirection * movementSpeed * Time.fixedDeltaTime;
        movement = Snapping.Snap(movement, new Vector2(0.01f, 0.01f));
        rb.MovePosition(movement);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Explosion")
        {
            gameMain.PlayerHealth(-1);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.name == "EnemyBullet")
        {
            gameMain.PlayerHealth(-1);
            // Named MyExplosion so this explosion does not match the Explosion name check and cost
            // another half-heart.
            gameMain.CreateExplosion(transform.position, "MyExplosion");
            Destroy(collision.gameObject);
        }
    }
}
