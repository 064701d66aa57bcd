/*
 * Steers an enemy each physics step using playerSpotted and playerTransform, which its child
 * trigger sets. When the player is spotted, the enemy body turns to face it and childTurret is
 * shown. Otherwise childTurret is hidden, and the "Turret" child eases toward the rotation that
 * LookRotation builds from its offset with y zeroed.
 */
using UnityEngine;

public partial class EnemyController : MonoBehaviour
{
    GameObject childTurret;

    private void Start()
    {
        controller = GameObject.Find("GameController").GetComponent<GameController>();
    }

    private void FixedUpdate()
    {
        if (playerSpotted)
        {
            LookAt2D(playerTransform);
            childTurret.SetActive(true);
            
        }
        else
        {
            childTurret.SetActive(false);
            var target = transform.Find("Turret");
            var lookPos = target.position - transform.position;
            lookPos.y = 0;
            var rotation = Quaternion.LookRotation(lookPos);
            // At a 0.02 s step the factor is 0.1, so each step closes about a tenth of the
            // remaining angle.
            target.rotation = Quaternion.Slerp(target.rotation, rotation, 5 * Time.deltaTime);
        }

        
    }

    private void LookAt2D(Transform playerTransform)
    {
        Vector3 direction = playerTransform.transform.position - transform.position;
        // Assigning up turns the enemy in the XY plane so its up axis points at the player.
        transform.up = direction;
    }
}
