/*
 * Runs the boss stage. Start copies health and score from the Main object on "main", draws the
 * hearts and score, and fills a grid of destructible boxes. BossController calls StartPlayer when
 * its entrance ends and DamageBoss on each hit, and each box routes its explosion, item drop and
 * score back here through BlowUp. Game over comes when playerHealth reaches 0. Victory starts a
 * timer that writes the score back to Main and spawns the FadeToBlack overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class BossLevel : MonoBehaviour
{
    [Header("Prefabs")]
    public GameObject explosionObj;
    public GameObject bigExplosionObj;
    public Sprite fullHeart;
    public Sprite halfHeart;
    public Sprite emptyHeart;
    public GameObject box;
    public GameObject GameOverObj;
    public GameObject FadeToBlack;
    public GameObject HealthPickup;
    public GameObject DoublespeedPickup;
    public GameObject RapidfirePickup;

    [Header("GameMain Objects")]
    public GameObject thePlayer;
    public GameObject theBoss;
    public Image heart1;
    public Image heart2;
    public Image heart3;
    public GameObject BoxContainer;
    public GameObject HealthBarObj;
    public GameObject HealthBar;
    public GameObject LevelText;
    public GameObject canvas;
    public TextMeshProUGUI scoreText;

    [Header("Audio Clips")]
    public AudioSource music;
    public AudioSource sfx;
    public AudioClip completed;
    public AudioClip gameovered;
    public AudioClip collected;

    /// <summary>
    /// Health is counted in half hearts, from 0 to 6; each of the three heart images shows two
    /// points.
    /// </summary>
    private int playerHealth = 6;
    private bool isGameOver;
    private int score;
    /// <summary>
    /// Divisor for the health bar fill; bossHealth counts down from the same value.
    /// </summary>
    private int bossStartHealth = 64;
    private int bossHealth = 64;
    private bool isGameBeaten;
    private float waitTimeToFade = 5f;
    private float currentWaitTimeToFade;
    private bool isFading = false;

    private float minBoxSpawnX = -1.2f;
    private float maxBoxSpawnX = 0.08f;

    private float minBoxSpawnY = -1.2f;
    private float maxBoxSpawnY = 0.88f;
    private float boxIncrements = 0.16f;

    private Main main;

    private float powerupChances = 0.15f;

    #region Start Methods

    private void Start()
    {
        // Requires a GameObject named "main" with a Main component, whose health and score become
        // this level's starting values.
        main = GameObject.Find("main").GetComponent<Main>();
        playerHealth = main.health;
        score = main.score;
        UpdateScore();
        UpdatePlayerHealth();
        SpawnBoxs();
    }

    #endregion

    #region Update Methods

    private void Update()
    {
        // After victory, waits waitTimeToFade seconds, then stores the score in Main and spawns
        // the fade overlay; isFading stops it from spawning again.
        if(isGameBeaten && !isFading && !isGameOver)
        {
            currentWaitTimeToFade += Time.deltaTime;

            if(currentWaitTimeToFade >= waitTimeToFade)
            {
                if(!isGameOver)
                {
                    main.score = score;
                    Instantiate(FadeToBlack, canvas.transform);
                    isFading = true;
                }
            }
        }
    }

    #endregion

    public void CreateExplosion(Vector3 pos, string theName = "Explosion")
    {
        Quaternion rotation = Quaternion.Euler(0, 0, 0);
        GameObject go = Instantiate(explosionObj, pos, rotation, BoxContainer.transform);
        go.name = theName;
    }

    public void SpawnRandomItem(Vector3 pos)
    {
        float value = Random.value;

        // About a 15% chance of a drop. Random.Range with int arguments excludes the upper bound,
        // so whichPowerUp is 0, 1 or 2.
        if (value <= powerupChances)
        {
            int whichPowerUp = Random.Range(0, 3);

            GameObject go = null;
            switch (whichPowerUp)
            {
                // The default case shares case 0, so any unexpected value gives a health pickup.
                default:
                case 0:
                    go = Instantiate(HealthPickup, pos, Quaternion.identity);
                    break;

                case 1:
                    go = Instantiate(DoublespeedPickup, pos, Quaternion.identity);
                    break;

                case 2:
                    go = Instantiate(RapidfirePickup, pos, Quaternion.identity);
                    break;
            }

            // Each pickup prefab must carry a PowerUp component, whose bossLevel field is pointed
            // at this level.
            go.GetComponent<PowerUp>().bossLevel = this;
        }
    }

    #region Boss Level Methods

    private void SpawnBoxs()
    {
        // Bounds and step give up to 9 columns and 14 rows; accumulated float error can push the
        // last x or y just past its bound and drop that line.
        for (float x = minBoxSpawnX; x <= maxBoxSpawnX; x += boxIncrements)
        {
            for (float y = minBoxSpawnY; y <= maxBoxSpawnY; y += boxIncrements)
            {
                Vector3 pos = new Vector3(x, y, 0);
                Quaternion rot = Quaternion.identity;
                GameObject go = Instantiate(box, pos, rot, BoxContainer.transform);
                // With bossLevel set, the box's BlowUp sends its explosion, drop and score to this
                // level.
                go.GetComponent<BoxController>().bossLevel = this;
            }
        }
    }

    #endregion

    public void StartPlayer()
    {
        // Called by BossController when its entrance finishes; it lets the player move, retitles
        // the level and shows the boss health bar.
        thePlayer.GetComponent<PlayerInput>().CanMove = true;
        LevelText.GetComponent<TextMeshProUGUI>().text = "Box the Boss";
        HealthBarObj.SetActive(true);
    }

    #region Health Methods

    public void PlayerHealth(int h)
    {
        // h is negative for damage, and the result is clamped to 0..6; for example, 5 + 2 gives 6
        // and 1 - 3 gives 0.
        playerHealth += h;

        if(playerHealth > 6)
        {
            playerHealth = 6;
        }

        if(playerHealth <= 0)
        {
            playerHealth = 0;
        }

        UpdatePlayerHealth();

        CheckFailed();
    }
    private void FadeToGameOverScene()
    {
        Instantiate(GameOverObj, canvas.transform);
    }

    private void UpdatePlayerHealth()
    {
        // A heart is full at 2 points and half at 1, so 3 shows full, half, empty.
        switch (playerHealth)
        {
            case 0:
                heart1.sprite = emptyHeart;
                heart2.sprite = emptyHeart;
                heart3.sprite = emptyHeart;
                break;

            case 1:
                heart1.sprite = halfHeart;
                heart2.sprite = emptyHeart;
                heart3.sprite = emptyHeart;
                break;

            case 2:
                heart1.sprite = fullHeart;
                heart2.sprite = emptyHeart;
                heart3.sprite = emptyHeart;
                break;
            case 3:
                heart1.sprite = fullHeart;
                heart2.sprite = halfHeart;
                heart3.sprite = emptyHeart;
                break;

            case 4:
                heart1.sprite = fullHeart;
                heart2.sprite = fullHeart;
                heart3.sprite = emptyHeart;
                break;
            case 5:
                heart1.sprite = fullHeart;
                heart2.sprite = fullHeart;
                heart3.sprite = halfHeart;
                break;

            case 6:
                heart1.sprite = fullHeart;
                heart2.sprite = fullHeart;
                heart3.sprite = fullHeart;
                break;

            // Reached only when health is outside 0..6, which Start can cause because it copies
            // main.health without clamping.
            default:
                heart1.sprite = emptyHeart;
                heart2.sprite = emptyHeart;
                heart3.sprite = emptyHeart;
                break;
        }
    }

    /// <summary>
    /// Runs on every health change, so it triggers only once: later hits leave the destroyed player
    /// alone.
    /// </summary>
    private void CheckFailed()
    {
        if (playerHealth <= 0 && !isGameOver)
        {
            Destroy(thePlayer);
            isGameOver = true;

            music.Stop();
            music.clip = gameovered;
            music.Play();

            Instantiate(GameOverObj, canvas.transform);
        }
    }

    #endregion

    #region Damage Methods

    public void DamageBoss()
    {
        // Hits after victory are ignored, so the bonus and IamDead happen once.
        if (isGameBeaten)
        {
            return;
        }

        bossHealth--;
        if(bossHealth <= 0)
        {
            bossHealth = 0;
            theBoss.GetComponent<BossController>().IamDead() ;
            isGameBeaten = true;

            score += 10000;
            UpdateScore();
        }

        // The cast avoids integer division; for example, 48 / 64 gives a fill of 0.75.
        float newAmt = (float)bossHealth / bossStartHealth;

        HealthBar.GetComponent<Image>().fillAmount = newAmt;
    }

    #endregion

    public void GivePlayerPowerUp(int powerup)
    {
        GivePowerUp gp = thePlayer.GetComponent<GivePowerUp>();
        // Codes follow SpawnRandomItem's order: 0 adds one half heart, 1 gives double speed, 2
        // gives rapid fire; other values grant nothing but still play the sound.
        switch (powerup)
        {
            case 0:
                PlayerHealth(1);
                break;

            case 1:
                gp.GiveDoubleSpeed();
                break;

            case 2:
                gp.GiveRapidFire();
                break;
        }

        // Restart the collect sound even if an earlier one is still playing.
        if(sfx.isPlaying)
        {
            sfx.Stop();
        }
        sfx.clip = collected;
        sfx.Play();
    }

    public void AddScore(int points)
    {
        score += points;
        UpdateScore();
    }

    private void UpdateScore()
    {
        scoreText.text = "Score: " + score.ToString();
    }
}
