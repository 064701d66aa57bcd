/*
 * A projectile that Initalize launches along transform.up at 3 units per second; it destroys
 * itself on any trigger contact except ignoreTag, "BulletIgnore" or "PowerUps".
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    private Rigidbody2D rb;
    public Vector2 movementDirection = Vector2.zero;
    public string ignoreTag = string.Empty;
    private float movementSpeed = 3f;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    public void Initalize()
    {
        rb.velocity = transform.up * movementSpeed;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == ignoreTag || collision.tag == "BulletIgnore" || collision.tag == "PowerUps")
        {
            return;
        }

        Destroy(this.gameObject);
    }
}
