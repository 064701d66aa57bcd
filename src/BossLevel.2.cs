using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Boss stage. Health, score and pickups work as in GameController, but it starts from the score
/// and health left in Main by the last level.
/// </summary>
public class BossLevel : MonoBehaviour
{
    [Header("Prefabs")]
    public GameObject explosionObj;
    public GameObject bigExplosionObj;
    public Sprite fullHeart;
    public Sprite halfHeart;
    public Sprite emptyHeart;
    public GameObject GameOverObj;
    public GameObject CompletedObj;
    public GameObject BossObj;
    public GameObject BossBulletObj;
    public GameObject AimPoint;
    public GameObject BossHealthBarPrefab;
    public GameObject HealthPickup;
    public GameObject DoublespeedPickup;
    public GameObject RapidfirePickup;

    [Header("GameMain Objects")]
    public Image heart1;
    public Image heart2;
    public Image heart3;
    public GameObject stuff;
    public GameObject thePlayer;
    public GameObject canvas;
    public TextMeshProUGUI scoreText;

    [Header("Audio Clips")]
    public AudioSource music;
    public AudioSource sfx;
    public AudioClip completed;
    public AudioClip gameovered;
    public AudioClip collected;

    Main main;
    /// <summary>
    /// Half hearts, 0 to 6; replaced by Main.health in Start.
    /// </summary>
    int playerHealth = 6;
    int score;

    GameObject bossObject;
    GameObject aimPointObj;
    GameObject BossHealthBar;

    /// <summary>
    /// World positions of the four explosions set off around the boss.
    /// </summary>
    Vector3 bigExplosion1Pos = new Vector3(-0.91f, 0.72f, 0);
    Vector3 bigExplosion2Pos = new Vector3(0.44f, 0.40f, 0);
    Vector3 bigExplosion3Pos = new Vector3(-0.55f, -0.33f, 0);
    Vector3 bigExplosion4Pos = new Vector3(0.04f, -0.74f, 0);

    /// <summary>
    /// Waypoints for MoveBoss, used as local positions under stuff.
    /// </summary>
    Vector3 point1Pos = new Vector3(1.95f, 1, 0);
    Vector3 point2Pos = new Vector3(1.95f, -0.21f, 0);

    Vector3 bossStartPos = new Vector3(1.95f, 0.4f, 0);

    /// <summary>
    /// MoveBoss uses this as the duration of each leg in seconds, so a larger value means a slower
    /// leg.
    /// </summary>
    public float bossMovementSpeed = 3f;
    public float bossFireDelay = 1f;

    bool isStarted = false;
    bool isGameOver = false;
    bool isMoving = true;

    /// <summary>
    /// Same 15% drop chance as the main levels.
    /// </summary>
    float percentageItemSpawn = 0.15f;

    private void Start()
    {
        main = GameObject.Find("main").GetComponent<Main>();

        // If this scene is opened directly, Main still holds its defaults: score 0 and health 6.
        score = main.score;
        playerHealth = main.health;
        // Values must be copied from Main before the hearts and score are drawn.
        UpdatePlayerHealth();
        UpdateScore();
        Setup();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Setup()
    {
        ResetPlayer();
        // Must run before the spawns. The boss, aim point and health bar are also children of
        // stuff and would be destroyed with the rest.
        DeleteAllStuff();
        SpawnBoss();
        SpawnAimPoint();
        isStarted = true;
        // Needs bossObject from SpawnBoss.
        MoveBoss();
        thePlayer.GetComponent<PlayerInput>().CanMove = true;
    }

    void DeleteAllStuff()
    {
        if (stuff.transform.childCount > 0)
        {
            foreach (Transform thing in stuff.transform)
            {
                Destroy(thing.gameObject);
            }
        }
    }
    
    void ResetPlayer()
    {
        Vector3 pos = Vector3.zero;
        thePlayer.GetComponentInChildren<TankController>().gameObject.transform.localPosition = pos;
        thePlayer.GetComponentInChildren<TankMover>().rb.velocity = Vector3.zero;
    }

    void SpawnBoss()
    {
        Quaternion rot = new Quaternion();
        bossObject = Instantiate(BossObj, stuff.transform);
        // The boss gets its bullet prefab here from this scene's controller.
        bossObject.GetComponent<BossController>().bossBulletPrefab = BossBulletObj;
    }

    void SpawnAimPoint()
    {
        Quaternion rot = new Quaternion();
        aimPointObj = Instantiate(AimPoint, stuff.transform);
        aimPointObj.transform.localPosition = Vector3.zero;
        BossHealthBar = Instantiate(BossHealthBarPrefab, stuff.transform);
    }

    void MoveBoss()
    {
        Transform target = bossObject.transform;
        Vector3 pos = bossStartPos;

        target.localPosition = pos;

        float elapsedTime = 0f;

        while (elapsedTime <= bossMovementSpeed)
        {
            target.localPosition = Vector3.Lerp(pos, point1Pos, elapsedTime / bossMovementSpeed);
            elapsedTime += Time.deltaTime;
        }

        while (elapsedTime <= (bossMovementSpeed * 2))
        {
            target.localPosition = Vector3.Lerp(point1Pos, point2Pos, elapsedTime / bossMovementSpeed);
            elapsedTime += Time.deltaTime;
        }

        // The boss is left at the local origin of stuff.
        pos = Vector3.zero;
        target.localPosition = pos;
    }

    /// <summary>
    /// h is in half hearts: boss bullets pass -3 (one and a half hearts), other hits -1. The total
    /// is capped at 6 with no lower bound.
    /// </summary>
    public void PlayerHealth(int h)
    {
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
        // Two points per heart, so 3 shows full, half, empty. Values outside 0 to 6 show three
        // empty hearts.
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
        // Same game-over steps as the main levels; nothing here loads another scene.
        if (playerHealth <= 0)
        {
            Destroy(thePlayer);
            isGameOver = true;
            music.Stop();
            music.clip = gameovered;
            music.Play();
            Instantiate(GameOverObj, canvas.transform);
        }
    }

    /// <summary>
    /// Named "MyExplosion" rather than "Explosion", the name Player checks for damage.
    /// </summary>
    public void CreateBigExplosionOnBoss()
    {
        GameObject explosion1 = Instantiate(explosionObj, bigExplosion1Pos, Quaternion.identity, stuff.transform);
        explosion1.name = "MyExplosion";
        GameObject explosion2 = Instantiate(explosionObj, bigExplosion2Pos, Quaternion.identity, stuff.transform);
        explosion2.name = "MyExplosion";
        GameObject explosion3 = Instantiate(explosionObj, bigExplosion3Pos, Quaternion.identity, stuff.transform);
        explosion3.name = "MyExplosion";
        GameObject explosion4 = Instantiate(explosionObj, bigExplosion4Pos, Quaternion.identity, stuff.transform);
        explosion4.name = "MyExplosion";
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

    /// <summary>
    /// Same mapping as GameController: 0 adds one half heart, 1 gives double speed, 2 gives rapid
    /// fire.
    /// </summary>
    public void GivePlayerPowerUp(int powerup)
    {
        GivePowerUp givePowerUp = thePlayer.GetComponent<GivePowerUp>();

        switch (powerup)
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
        sfx.clip = collected;
        sfx.Play();
    }

    public void SpawnRandomItem(Vector3 pos)
    {
        // Pickups spawned here report to this BossLevel instead of a GameController.
        if (Random.value <= percentageItemSpawn)
        {
            GameObject powerUpObj = new GameObject();

            int coinFlip = Random.Range(0, 3);
            switch (coinFlip)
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

            powerUpObj.GetComponent<PowerUp>().bossLevel = this;
        }
    }
}
