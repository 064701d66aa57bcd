/*
 * Enemy tank. Each frame it roams a rectangular loop, turns its turret toward playerTransform and,
 * while playerSpotted is set, fires a Bullet every reloadDelay seconds. Three PlayerBullet hits
 * destroy it, award 1000 points through the GameController and spawn an explosion.
 */
using UnityEngine;

public partial class EnemyController : MonoBehaviour
{
    public GameController controller;
    public bool isGoingDown = false;
    public GameObject turret;

    private int health = 3;
    private float minX = 1.92f;
    private float maxX = 2.28f;
    private float minY = -1.12f;
    private float maxY = 0.8f;
    private float maxSpeed = 0.5f;
    private bool isGoingHori = false;
    private bool isGoingRight = false;
    public bool playerSpotted = false;
    private Vector2 movementDirection = Vector2.zero;
    private float turrentRotationSpeed = 30f;
    /// <summary>
    /// Starting at reloadDelay means the first shot comes about 3 s after the player is first
    /// spotted.
    /// </summary>
    private float currentDelay = 3f;
    private float reloadDelay = 3f;
    private bool canShoot = false;

    private int scorePoints = 1000;

    public Transform playerTransform = null;
    public GameObject tankBase = null;
    public GameObject bulletPrefab = null;
    public GameObject turretBarrel = null;
    private BoxCollider2D bc;
    public GameObject Explosion;

    private void Awake()
    {
        bc = GetComponent<BoxCollider2D>();
        childTurret = transform.Find("Turret").gameObject;
    }

    private void Update()
    {
        Roaming();
        PointAtPlayer();
        // The order is move, aim, then fire, so a shot leaves from this frame's barrel position
        // and rotation.
        FireAtPlayer();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "PlayerBullet")
        {
            // Each player bullet removes one of three health points.
            health--;
            CheckHealth();
        }
    }

    private void CheckHealth()
    {
        if(health <= 0)
        {
            controller.AddScore(scorePoints);
            Instantiate(Explosion, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }

    private void FireAtPlayer()
    {
        if (canShoot && playerSpotted)
        {
            // The reload timer is reset before spawning, so the countdown below starts this same
            // frame.
            canShoot = false;
            currentDelay = reloadDelay;

            GameObject bullet = Instantiate(bulletPrefab);
            bullet.tag = "EnemyBullet";
            bullet.transform.position = turretBarrel.transform.position;
            // The bullet copies the barrel's world rotation, so Initalize sends it along the
            // barrel's up axis.
            bullet.transform.localRotation = turretBarrel.transform.rotation;
            bullet.GetComponent<Bullet>().Initalize();

            // Keeps the bullet from hitting this tank's own collider.
            Physics2D.IgnoreCollision(bullet.GetComponent<Collider2D>(), bc);
        }

        // The reload countdown pauses while the player is not spotted.
        if (playerSpotted)
        {
            currentDelay -= Time.deltaTime;

            if (currentDelay <= 0)
            {
                canShoot = true;
            }
        }
    }

    /// <summary>
    /// Moves counterclockwise around the rectangle minX..maxX by minY..maxY: up the right edge,
    /// left along the top, down the left edge, then right along the bottom. At each corner the
    /// position is clamped and tankBase turns to 0 degrees for vertical travel or 90 for
    /// horizontal. At 0.5 units per second, crossing from x 1.92 to 2.28 takes 0.72 s.
    /// </summary>
    private void Roaming()
    {
        Vector3 curPos = transform.position;
        float frameSpeed = maxSpeed * Time.deltaTime;

        if (isGoingHori)
        {
            if (isGoingRight)
            {
                curPos.x += frameSpeed;
                if (curPos.x >= maxX)
                {
                    curPos.x = maxX;
                    isGoingHori = false;
                    isGoingDown = false;
                    tankBase.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                }
            }
            else
            {
                curPos.x -= frameSpeed;
                if (curPos.x <= minX)
                {
                    curPos.x = minX;
                    isGoingHori = false;
                    isGoingDown = true;
                    tankBase.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                }
            }
        }
        else
        {
            if (isGoingDown)
            {
                curPos.y -= frameSpeed;
                if (curPos.y <= minY)
                {
                    curPos.y = minY;
                    isGoingHori = true;
                    isGoingRight = true;
                    tankBase.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
                }
            }
            else
            {
                curPos.y += frameSpeed;
                if (curPos.y >= maxY)
                {
                    curPos.y = maxY;
                    isGoingHori = true;
                    isGoingRight = false;
                    tankBase.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
                }
            }
        }

        transform.position = curPos;
    }

    private void PointAtPlayer()
    {
        // No aiming happens while playerTransform is unset.
        if (playerTransform != null)
        {
            Vector3 dir = playerTransform.position - turret.transform.position;
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            float frameRotationSpeed = turrentRotationSpeed * Time.deltaTime;
            // Atan2 measures the angle from +x, and the turret points along its up axis, hence the
            // 90 degree offset.
            turret.transform.rotation = Quaternion.RotateTowards(turret.transform.rotation, Quaternion.Euler(0f, 0f, angle - 90), frameRotationSpeed);
        }
    }
}
