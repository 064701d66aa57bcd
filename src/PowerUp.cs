/*
 * A flashing pickup. Update swaps between two sprites every 0.25 seconds. Touching an object
 * tagged Player grants whichPowerUp through whichever of controller and bossLevel is set, then
 * destroys the pickup. The trigger path also adds 500 points, while the collision path grants only
 * the power-up.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour
{
    public Sprite spr1;
    public Sprite spr2;

    public int whichPowerUp;
    public GameController controller;
    public BossLevel bossLevel;

    float flashWaitTime = 0.25f;
    private float currentFlashWaitTime;
    int scorePoints = 500;

    SpriteRenderer sr;
    bool showFirstSprite;

    private void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        currentFlashWaitTime += Time.deltaTime;

        if (currentFlashWaitTime >= flashWaitTime)
        {
            currentFlashWaitTime = 0f;

            // showFirstSprite starts false, so the first swap shows spr2.
            if (showFirstSprite)
            {
                sr.sprite = spr1;
                showFirstSprite = false;
            }
            else
            {
                sr.sprite = spr2;
                showFirstSprite = true;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // GameController serves the main levels and BossLevel the boss level; each one that is
            // set is called.
            if (controller != null)
            {
                controller.GivePlayerPowerUp(whichPowerUp);
                controller.AddScore(scorePoints);
            }
            if (bossLevel != null)
            {
                bossLevel.GivePlayerPowerUp(whichPowerUp);
                bossLevel.AddScore(scorePoints);
            }
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            if (controller != null)
            {
                controller.GivePlayerPowerUp(whichPowerUp);
            }
            if (bossLevel != null)
            {
                bossLevel.GivePlayerPowerUp(whichPowerUp);
            }
            Destroy(gameObject);
        }
    }
}
