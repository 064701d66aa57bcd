/*
 * Drives the boss. Over secondsToFight seconds it slides from startPos to endPos while its audio
 * fades in, then calls BossLevel.StartPlayer and starts a state cycle. Each wait is followed by
 * either spin (the turret turns 1 degree per frame) or looking (the turret tracks the player and
 * fires one BossBullet as it ends), alternating between the two. BossLevel calls IamDead when the
 * boss's health runs out; after that the turret keeps spinning and explosions appear at random
 * points inside a fixed rectangle.
 */
using UnityEngine;

public class BossController : MonoBehaviour
{
    #region Variables

    public BossLevel bossLevel;
    public GameObject turret;
    public GameObject bossBullet;
    public GameObject barrel;
    public GameObject thePlayer;
    public GameObject Explosions;
    public AudioSource bulletSfx;

    private Vector3 startPos = new Vector3(4, -0.16f, 0);
    private Vector3 endPos = new Vector3(1.76f, -0.16f, 0);
    private float secondsToFight = 5f;
    private float maxVolume = 0.8f;

    private AudioSource audioSource;

    private BoxCollider2D bc;
    private bool isFighing = false;
    private float currentSeconds = 0;

    /// <summary>
    /// Starting at "spin" makes the first wait lead into looking.
    /// </summary>
    private string lastState = "spin";
    /// <summary>
    /// Holds "wait", "looking" or "spin"; Update dispatches on this string, and any other value
    /// matches no case, so the boss does nothing.
    /// </summary>
    private string state = "wait";

    private float maxWaitTime = 3f;
    private float maxSpinWaitTime = 3f;
    private float turrentRotationSpeed = 30f;
    private float maxLookingWaitTime = 8f;

    private float currentWaitTime = 0;
    private float currentSpinWaitTime = 0;
    private float currentLookingWaitTime = 0;
    private float currentExplosionWaitTime = 0;

    private float maxExplosionX = 2.64f;
    private float minExplosionX = 0.72f;
    private float maxExplosionY = 0.88f;
    private float minExplosionY = -1.2f;
    private float maxExplosionWaitTime = 0.05f;
    private bool isDead = false;

    #endregion

    #region Awake Methods

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        bc = GetComponent<BoxCollider2D>();
    }

    #endregion

    #region Update Methods

    private void Update()
    {
        if (!isFighing && !isDead)
        {
            currentSeconds += Time.deltaTime;
            if (currentSeconds >= secondsToFight)
            {
                // Clamp to the end values so the last frame lands exactly on endPos; isFighing now
                // skips this branch, so StartPlayer runs once.
                currentSeconds = secondsToFight;
                transform.position = endPos;
                audioSource.volume = maxVolume;
                isFighing = true;
                bossLevel.StartPlayer();
                return;
            }

            // The fraction is currentSeconds / secondsToFight; at 2.5 s it is 0.5, which gives x =
            // 2.88 and volume 0.4.
            Vector3 newPos = Vector3.Lerp(startPos, endPos, (currentSeconds / secondsToFight));
            transform.position = newPos;
            float newVol = Mathf.Lerp(0, maxVolume, (currentSeconds / secondsToFight));
            audioSource.volume = newVol;
        }
        else
        {
            if (!isDead && isFighing)
            {
                switch(state)
                {
                    case "wait":
                        Waiting();
                        break;
                    case "looking":
                        Looking();
                        break;
                    case "spin":
                        Spin();
                        break;
                }
            }

            // After death the state switch stops, but the turret keeps spinning and explosions
            // keep appearing every frame.
            if (isDead)
            {
                SpinLogic();
                CreateRandomExplosions();
            }
        }
    }

    #endregion

    #region State Methods

    private void CreateRandomExplosions()
    {
        currentExplosionWaitTime += Time.deltaTime;
        // With a 0.05 s interval, at most one explosion spawns per frame, which is up to about 20
        // per second; a long frame still produces only one.
        if(currentExplosionWaitTime >= maxExplosionWaitTime)
        {
            currentExplosionWaitTime = 0f;
            float x = Random.Range(minExplosionX, maxExplosionX);
            float y = Random.Range(minExplosionY, maxExplosionY);
            Vector3 pos = new Vector3(x, y);

            Instantiate(Explosions, pos, Quaternion.identity);
        }
    }

    private void Looking()
    {
        currentLookingWaitTime += Time.deltaTime;
        // After 8 s of tracking the boss fires once and moves to wait; the aiming below still runs
        // this frame.
        if (currentLookingWaitTime >= maxLookingWaitTime)
        {
            currentLookingWaitTime = 0f;

            state = "wait";
            lastState = "looking";
            Fire();
        }

        // BossLevel destroys the player on game over, so aiming stops once it is gone.
        if(thePlayer == null)
        {
            return;
        }

        Vector3 dir = thePlayer.transform.position - turret.transform.position;
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        float frameRotationSpeed = turrentRotationSpeed * Time.deltaTime;
        // Atan2 measures the angle from +x, and the barrel fires along its up axis, hence the 90
        // degree offset.
        turret.transform.rotation = Quaternion.RotateTowards(turret.transform.rotation, Quaternion.Euler(0f, 0f, angle - 90), frameRotationSpeed);
    }

    private void Fire()
    {
        // The bullet takes the barrel's world rotation, so Initalize sends it along the barrel's
        // up axis; IgnoreCollision below keeps it from hitting the boss's own box collider.
        GameObject bullet = Instantiate(bossBullet);
        bullet.tag = "BossBullet";
        bullet.transform.position = barrel.transform.position;
        bullet.transform.localRotation = barrel.transform.rotation;
        bullet.GetComponent<BossBullet>().Initalize();

        Physics2D.IgnoreCollision(bullet.GetComponent<Collider2D>(), bc);
        bulletSfx.Play();
    }

    private void Spin()
    {
        currentSpinWaitTime += Time.deltaTime;
        if(currentSpinWaitTime >= maxSpinWaitTime)
        {
            lastState = "spin";
            state = "wait";
            currentSpinWaitTime = 0;
            return;
        }

        SpinLogic();
    }

    private void SpinLogic()
    {
        Quaternion tempQuaternion = turret.transform.rotation;

        // Adds 1 degree of z rotation per call and is not scaled by deltaTime, so 60 frames turn
        // the turret 60 degrees.
        tempQuaternion = Quaternion.Euler(tempQuaternion.eulerAngles.x, tempQuaternion.eulerAngles.y, tempQuaternion.eulerAngles.z + 1);

        turret.transform.rotation = tempQuaternion;
    }

    private void Waiting()
    {
        currentWaitTime += Time.deltaTime;
        if(currentWaitTime >= maxWaitTime)
        {
            if (lastState == "spin")
            {
                state = "looking";
            }
            else
            {
                state = "spin";
            }
            currentWaitTime = 0;

        }
    }

    #endregion

    #region Trigger Methods

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Each PlayerBullet that enters this trigger costs the boss one health point in BossLevel.
        if (collision.tag == "PlayerBullet")
        {
            bossLevel.DamageBoss();
        }
    }

    #endregion

    public void IamDead()
    {
        // The wait state plus isDead hand Update over to the death spin and explosions.
        state = "wait";
        isDead = true;
    }
}
