/*
 * Calls the GameController's CheckEndOfLevel when an object tagged "Player" enters this trigger.
 */
using UnityEngine;

public class EndLevelTrigger : MonoBehaviour
{
    public GameController Controller;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            Controller.CheckEndOfLevel();
        }
    }
}
