/*
 * Runs a three-level game and is the hub other objects report to. Start shows the score and calls
 * Setup to build a level: reset the player, clear the stuff container, scatter boxes and spawn
 * enemies. Update watches enemyContainer; when it empties, the level is marked finished and the
 * indicator blinks. Once CheckEndOfLevel is called, the next Update raises the level and builds
 * it. After level 3, score and health go into the persistent Main object and the Boss scene loads.
 * Boxes, enemies and pickups get controller set to this so they can call PlayerHealth, AddScore,
 * CreateExplosion and the other public methods.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    [Header("Prefabs")]
    public GameObject explosionObj;
    public GameObject bigExplosionObj;
    public Sprite fullHeart;
    public Sprite halfHeart;
    public Sprite emptyHeart;
    public GameObject box;
    public GameObject EnemyObj;
    public GameObject GameOverObj;
    public GameObject HealthPickup;
    public GameObject DoublespeedPickup;
    public GameObject RapidfirePickup;

    [Header("GameMain Objects")]
    public GameObject enemyContainer;
    public Image heart1;
    public Image heart2;
    public Image heart3;
    public GameObject stuff;
    public GameObject thePlayer;
    public GameObject canvas;
    public gogogo GoGoGo;
    public TextMeshProUGUI scoreText;

    [Header("Audio Clips")]
    public AudioSource music;
    public AudioSource sfx;
    public AudioClip completed;
    public AudioClip gameovered;
    public AudioClip collected;

    /// <summary>
    /// Persistent object created by Main.LoadMain; it carries score and health into the Boss scene.
    /// </summary>
    Main main;
    int level = 1;
    /// <summary>
    /// Counted in half-hearts: 6 is three full hearts, and each hit of 1 removes half a heart.
    /// </summary>
    int playerHealth = 6;
    int score;

    /// <summary>
    /// Chance per grid cell that SpawnBoxs places a box.
    /// </summary>
    float percentageBoxSpawn = 0.1f;
    float minBoxSpawnX = -2f;
    float maxBoxSpawnX = 1.68f;
    float minBoxSpawnY = -1.2f;
    float maxBoxSpawnY = 0.88f;
    /// <summary>
    /// Grid step on both axes for SpawnBoxs.
    /// </summary>
    float boxIncrements = 0.16f;

    Vector3 enemyLevel1Spawn = new Vector3(2.28f, -0.16f, 0f);
    Vector3 enemy1Level2Spawn = new Vector3(2.28f, -0.52f, 0f);
    Vector3 enemy2Level2Spawn = new Vector3(2.28f, 0.52f, 0f);

    /// <summary>
    /// Chance that SpawnRandomItem drops any pickup at all.
    /// </summary>
    float powerupChances = 0.15f;

    /// <summary>
    /// isStarted gates Update. isFinished marks a cleared level waiting for CheckEndOfLevel.
    /// isGameOver stops further levels and makes CheckFailed act once.
    /// </summary>
    bool isStarted = false;
    bool isFinished = false;
    bool isGameOver = false;

    private void Start()
    {
        main = GameObject.Find("main").GetComponent<Main>();

        // Drawn before the first level so the score text shows 0 from the start.
        UpdateScore();
        Setup();
    }

    // Update is called once per frame
    void Update()
    {
        if (!isStarted)
        {
            return;
        }


        // Reached only after CheckEndOfLevel has set isStarted again on a finished level. It
        // advances the level and builds it, unless the player has already died.
        if (isStarted && isFinished)
        {
            level = level + 1;
            isFinished = false;
            if (!isGameOver)
            {
                Setup();
            }
        }
        else if (isStarted && !isFinished)
        {
            // An empty enemy container ends the level. Clearing isStarted stops this check until
            // CheckEndOfLevel restarts the flow, and the blinking indicator prompts the player
            // meanwhile.
            if (enemyContainer.transform.childCount <= 0)
            {
                isStarted = false;
                isFinished = true;
                GoGoGo.SetBlinking(true);
            }
        }
    }

    void Setup()
    {
        // Levels 1 to 3 are built in this scene; level 4 hands over to the Boss scene.
        if (level <= 3)
        {
            TextMeshProUGUI levelText = canvas.transform.Find("Level").GetComponent<TextMeshProUGUI>();
            levelText.text = "Level " + level.ToString();
            ResetPlayer();
            GoGoGo.SetBlinking(false);
            // Removes boxes, explosions and pickups left from the previous level before new boxes
            // go into the same container.
            DeleteAllStuff();
            SpawnBoxs();
            SpawnEnemy();
            isStarted = true;
            isFinished = false;
            thePlayer.GetComponent<PlayerInput>().CanMove = true;
        }
        else
        {
            // Main survives the scene load, so score and health are stored there for the Boss
            // scene.
            main.score = score;
            main.health = playerHealth;
            SceneManager.LoadScene("Boss");
        }
    }

    void DeleteAllStuff()
    {
        if (stuff.transform.childCount > 0)
        {
            // Destroy takes effect only after the current update, so removing children inside this
            // loop does not disturb the iteration.
            foreach (Transform thing in stuff.transform)
            {
                Destroy(thing.gameObject);
            }
        }
    }

    void ResetPlayer()
    {
        Vector3 pos = Vector3.zero;
        // Puts the tank back at its parent's origin and stops it, so each level starts from rest.
        thePlayer.GetComponentInChildren<TankController>().gameObject.transform.localPosition = pos;
        thePlayer.GetComponentInChildren<TankMover>().rb.velocity = Vector3.zero;
    }

    void SpawnEnemy()
    {
        Quaternion rot = new Quaternion();

        // Level 1 uses one spawn point, level 2 the other two, and level 3 all three. Each enemy
        // gets this controller so it can report back.
        switch (level)
        {
            case 1:
                GameObject enemy = Instantiate(EnemyObj, enemyLevel1Spawn, rot, enemyContainer.transform);
                enemy.GetComponent<EnemyController>().controller = this;
                break;

            case 2:
                GameObject enemy2 = Instantiate(EnemyObj, enemy1Level2Spawn, rot, enemyContainer.transform);
                GameObject enemy3 = Instantiate(EnemyObj, enemy2Level2Spawn, rot, enemyContainer.transform);
                enemy2.GetComponent<EnemyController>().controller = this;
                enemy3.GetComponent<EnemyController>().controller = this;
                break;

            case 3:
                GameObject enemy4 = Instantiate(EnemyObj, enemyLevel1Spawn, rot, enemyContainer.transform);
                GameObject enemy5 = Instantiate(EnemyObj, enemy1Level2Spawn, rot, enemyContainer.transform);
                GameObject enemy6 = Instantiate(EnemyObj, enemy2Level2Spawn, rot, enemyContainer.transform);
                enemy4.GetComponent<EnemyController>().controller = this;
                enemy5.GetComponent<EnemyController>().controller = this;
                enemy6.GetComponent<EnemyController>().controller = this;
                break;

            default:

                break;
        }
        
    }

    void SpawnBoxs()
    {
        // Walks a grid from (-2, -1.2) to (1.68, 0.88) in 0.16 steps, about 24 columns by 14 rows.
        // At a 10% chance per cell that gives roughly 34 boxes. Repeated float addition decides
        // whether the last column and row are reached.
        for (float xPos = minBoxSpawnX; xPos <= maxBoxSpawnX; xPos += boxIncrements)
        {
            for (float yPos = minBoxSpawnY; yPos <= maxBoxSpawnY; yPos += boxIncrements)
            {
                if (Random.value < percentageBoxSpawn)
                {
                    Vector3 pos = new Vector3(xPos, yPos, 0);
                    Quaternion rot = Quaternion.identity;

                    GameObject boxClone = Instantiate(box, pos, rot, stuff.transform);
                    boxClone.GetComponent<BoxController>().controller = this;
                }
            }
        }
    }

    public void PlayerHealth(int h)
    {
        // h is a signed change: -1 for a hit, +1 from a health pickup. Only the top is clamped;
        // values below 0 fall to the default case of UpdatePlayerHealth.
        playerHealth = playerHealth + h;

        if (playerHealth > 6)
        {
            playerHealth = 6;
        }

        UpdatePlayerHealth();
        CheckFailed();
    }

    void UpdatePlayerHealth()
    {
        // Maps the half-heart count to three icons filled from the left: 3 gives full, half,
        // empty; 5 gives full, full, half.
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

            default:
                heart1.sprite = emptyHeart;
                heart2.sprite = emptyHeart;
                heart3.sprite = emptyHeart;
                break;

        }
    }

    void CheckFailed()
    {
        // isGameOver keeps this block from running again if more damage arrives after death.
        if (playerHealth <= 0 && !isGameOver)
        {
            Destroy(thePlayer);
            isGameOver = true;
            music.Stop();
            music.clip = gameovered;
            music.Play();
            // Parented to the canvas so the game-over prefab draws as UI.
            Instantiate(GameOverObj, canvas.transform);
        }
    }

    public void CreateExplosion(Vector3 pos, string theName = "Explosion")
    {
        Quaternion rot = Quaternion.Euler(0f, 0f, 0f);
        GameObject explosion = Instantiate(explosionObj, pos, rot, stuff.transform);
        // The name matters because Player takes damage from objects named Explosion; passing
        // another name such as MyExplosion avoids that check.
        explosion.name = theName;
    }

    public void SpawnRandomItem(Vector3 pos)
    {
        if (Random.value <= powerupChances)
        {
            GameObject powerUpObj = null;

            // The integer overload excludes the upper bound, so the result is 0, 1 or 2, and one
            // of the cases always assigns powerUpObj.
            int whichPowerUp = Random.Range(0, 3);
            switch (whichPowerUp)
            {
                case 0:
                    powerUpObj = Instantiate(HealthPickup, pos, Quaternion.identity, stuff.transform);
                    break;

                case 1:
                    powerUpObj = Instantiate(DoublespeedPickup, pos, Quaternion.identity, stuff.transform);
                    break;

                case 2:
                    powerUpObj = Instantiate(RapidfirePickup, pos, Quaternion.identity, stuff.transform);
                    break;
            }

            // Lets the pickup call GivePlayerPowerUp and AddScore when touched.
            powerUpObj.GetComponent<PowerUp>().controller = this;
        }
    }

    public void CheckEndOfLevel()
    {
        // Only resumes the flow after a level was cleared, and Update then advances to the next
        // level. Calls at any other time do nothing.
        if (!isStarted && isFinished)
        {
            isStarted = true;
        }
    }

    public void GivePlayerPowerUp(int powerup)
    {
        GivePowerUp givePowerUp = thePlayer.GetComponent<GivePowerUp>();

        // 0 adds half a heart, 1 gives double speed and 2 gives rapid fire; any other value only
        // plays the sound.
        switch(powerup)
        {
            case 0:
                PlayerHealth(1);
                break;

            case 1:
                givePowerUp.GiveDoubleSpeed();
                break;

            case 2:
                givePowerUp.GiveRapidFire();
                break;
        }

        if (sfx.isPlaying)
        {
            sfx.Stop();
        }
        // The collect clip replaces whatever clip sfx last held.
        sfx.clip = collected;
        sfx.Play();
    }

    public void AddScore(int points)
    {
        score = score + points;
        UpdateScore();
    }

    void UpdateScore()
    {
        scoreText.text = "Score: " + score;
    }
}
