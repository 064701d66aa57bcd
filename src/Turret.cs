using UnityEngine;

/// <summary>
/// The player's gun. Shoot fires a copy of the bullet prefab from the barrel, at most once every
/// reloadDelay seconds.
/// </summary>
public class Turret : MonoBehaviour
{
    public float reloadDelay = 0.5f;
    public GameObject bulletPrefab;
    public GameObject barrel;

    private float currentDelay = 0f;
    private bool canShoot = true;
    private Collider2D tankCollider;

    private void Awake()
    {
        tankCollider = GetComponentInParent<Collider2D>();
    }

    private void Update()
    {
        if (!canShoot)
        {
            currentDelay -= Time.deltaTime;

            if (currentDelay <= 0)
            {
                canShoot = true;
            }
        }
    }

    public void Shoot()
    {
        if (canShoot)
        {
            canShoot = false;
            currentDelay = reloadDelay;

            GameObject bullet = Instantiate(bulletPrefab);
            // Tagged PlayerBullet, the tag enemies and the boss count as hits.
            bullet.tag = "PlayerBullet";
            bullet.transform.position = barrel.transform.position;
            bullet.transform.localRotation = barrel.transform.rotation;
            bullet.GetComponent<Bullet>().Initalize();

            // Keeps the bullet from colliding with the tank's own collider as it spawns.
            Physics2D.IgnoreCollision(bullet.GetComponent<Collider2D>(), tankCollider);
        }
    }
}
