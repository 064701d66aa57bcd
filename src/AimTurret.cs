/*
 * Turns this transform toward a pointer position at no more than turrentRotationSpeed degrees per
 * second, so repeated Aim calls sweep toward the target rather than snap to it.
 */
using UnityEngine;

public class AimTurret : MonoBehaviour
{
    public float turrentRotationSpeed = 150f;

    public void Aim(Vector2 inputPointerPos)
    {
        Vector3 dir = inputPointerPos - (Vector2)transform.position;
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        float frameRotationSpeed = turrentRotationSpeed * Time.deltaTime;
        transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(0f, 0f, angle), frameRotationSpeed);
    }
}
