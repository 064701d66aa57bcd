/*
 * Boss projectile: Initalize sets its velocity along transform.up at 0.8 units per second, and
 * Update destroys it after 10 seconds.
 */
using UnityEngine;

public class BossBullet : MonoBehaviour
{
    private Rigidbody2D rb;
    public Vector2 movementDirection = Vector2.zero;
    public string ignoreTag = string.Empty;
    private float movementSpeed = 0.8f;

    private float waitTime = 10f;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        waitTime -= Time.deltaTime;

        if (waitTime <= 0)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Call after rotating the bullet, because the velocity comes from the current up axis.
    /// </summary>
    public void Initalize()
    {
        rb.velocity = transform.up * movementSpeed;
    }
}
