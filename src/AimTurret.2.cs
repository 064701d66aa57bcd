using UnityEngine;

public class AimTurret : MonoBehaviour
{
    public void Aim(Vector2 pointerPos)
    {
        var aimDirection = (Vector3)pointerPos - transform.position;
        // Atan2 measures from +x; subtracting 90 aims the turret's up axis instead, so a target
        // straight above gives 0.
        var angle = Mathf.Atan2(aimDirection.y, aimDirection.x) * Mathf.Rad2Deg - 90f;
        transform.eulerAngles = new Vector3(0, 0, angle);
    }
}
