/*
 * Routes input calls to the tank's mover, turret aim and turret. It also turns hits from tagged
 * bullets and explosions into health loss on whichever of GameController and BossLevel is set.
 */
using UnityEngine;

public class TankController : MonoBehaviour
{
    public TankMover tankMover;
    public AimTurret aimTurret;
    public Turret turrent;

    public GameController controller;
    public BossLevel bossLevel;

    /// <summary>
    /// Inspector references take priority; only missing ones are looked up in children.
    /// </summary>
    private void Awake()
    {
        if (tankMover == null)
        {
            tankMover = GetComponentInChildren<TankMover>();
        }

        if (aimTurret == null)
        {
            aimTurret = GetComponentInChildren<AimTurret>();
        }

        if (turrent == null)
        {
            turrent = GetComponentInChildren<Turret>();
        }
    }

    public void HandleShoot()
    {
        turrent.Shoot();
    }

    public void HandleMoveBody(Vector2 movementVector)
    {
        tankMover.Move(movementVector);
    }

    public void HandleTurrentMovement(Vector2 pointerPos)
    {
        aimTurret.Aim(pointerPos);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "BossBullet" && bossLevel != null)
        {
            // A boss bullet costs 3 half-hearts, and only on the boss level; enemy bullets and
            // explosions cost 1.
            bossLevel.PlayerHealth(-3);
        }
        if (collision.tag == "EnemyBullet" || collision.tag == "Explosion")
        {
            if (controller != null)
            {
                controller.PlayerHealth(-1);
            }
            if (bossLevel != null)
            {
                bossLevel.PlayerHealth(-1);
            }
        }
    }
}
