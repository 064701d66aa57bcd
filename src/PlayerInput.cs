using UnityEngine;

/// <summary>
/// Reads the keyboard and mouse each frame and hands them to the tank once CanMove is set.
/// </summary>
public class PlayerInput : MonoBehaviour
{
    public bool CanMove { get; set; } = false;

    private TankController tankController;

    private void Awake()
    {
        tankController = GetComponentInChildren<TankController>();
    }

    private void Update()
    {
        if (!CanMove)
        {
            return;
        }

        // Sent every frame, so the tank slows down when no key is held.
        tankController.HandleMoveBody(new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical")));
        tankController.HandleTurrentMovement(Camera.main.ScreenToWorldPoint(Input.mousePosition));

        if (Input.GetMouseButton(0))
        {
            tankController.HandleShoot();
        }
    }
}
