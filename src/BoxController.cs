/*
 * A destructible box. When hit, it reports an explosion, a possible item drop and 100 points to
 * whichever of GameController or BossLevel it holds, then destroys itself.
 */
using UnityEngine;

public class BoxController : MonoBehaviour
{
    public GameController controller;
    public BossLevel bossLevel;
    private int scorePoints = 100;

    public void BlowUp()
    {
        if (controller != null)
        {
            // If both references are set, both receive the callbacks.
            controller.CreateExplosion(transform.position);
            controller.SpawnRandomItem(transform.position);
            controller.AddScore(scorePoints);
        }

        if (bossLevel != null)
        {
            bossLevel.CreateExplosion(transform.position);
            bossLevel.SpawnRandomItem(transform.position);
            bossLevel.AddScore(scorePoints);
        }

        Destroy(gameObject);
    }

    #region Trigger Methods

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Boss bullets pass through boxes without destroying them.
        if(collision.tag == "BossBullet")
        {
            return;
        }

        if(collision != null)
        {
            BlowUp();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Enemy tanks and the map touching a box leave it intact. Any other contact blows it up.
        if (collision.transform.tag == "Enemy")
        {
            return;
        }

        // The map is matched by object name, not by tag.
        if (collision != null && collision.gameObject.name != "map")
        {
            BlowUp();
        }
    }

    #endregion
}
