/*
 * Passes a trigger zone's sight of an object tagged Player to the EnemyController on a parent.
 * Staying inside sets playerTransform and playerSpotted each physics step, and leaving clears
 * both.
 */
using UnityEngine;

public class SpotPlayer : MonoBehaviour
{
    EnemyController enemyController;

    private void Awake()
    {
        enemyController = GetComponentInParent<EnemyController>();
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            enemyController.playerTransform = collision.gameObject.transform;
            enemyController.playerSpotted = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            enemyController.playerTransform = null;
            enemyController.playerSpotted = false;
        }
    }
}
