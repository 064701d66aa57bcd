using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// One test a job of the game, played through the example's scenes.
/// </summary>
public class JobTests : Play
{
    [Fact]
    public void TitleShowsHiscoreFadesIntoGameAndQuits()
    {
        // The main object already exists before any scene is opened, so later tests can set its
        // score directly.
        Assert.NotNull(GameObject.Find("main").GetComponent<Main>());
        Run("wait 0.02");
        Assert.Equal("Hiscore: 0", Text("Hiscore"));

        Run("click Start", "wait 1");
        // Music partway through its fade: after 1 s the volume is about a quarter, while the
        // fade-to-black image is already opaque.
        Assert.InRange(One<Title>().music.volume, 0.23f, 0.27f);
        Assert.InRange(GameObject.Find("FadeToBlack(Clone)").GetComponent<Image>().color.a, 0.99f, 1f);
        Run("wait 1.04");
        // The scene switches only after the fade, about 2.04 s after the click.
        Assert.Equal("Game", Host.Scene);
        Assert.Equal("Level 1", Text("Level"));

        Scenes.Boot();
        Run("click Quit");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void TankDrivesTurnsAimsAndFiresWithReload()
    {
        Open("Game");
        ClearCrates();
        float startY = Tank.transform.position.y;
        Run("hold W 1");
        Assert.True(Tank.transform.position.y > startY + 0.1f);
        Run("wait 2");
        var stopped = Tank.transform.position;
        Run("wait 1");
        // The tank coasts to a halt within the 2 s wait, so exact equality holds for another
        // second.
        Assert.Equal(stopped.y, Tank.transform.position.y);

        Run("hold D 0.6");
        // Euler angles are kept in 0..360, so a right turn of a quarter lands near 270, not -90.
        Assert.InRange(Tank.transform.eulerAngles.z, 265f, 275f);
        Aim(Tank.transform.position + new Vector3(0, 1));
        Run("wait 2");
        Assert.InRange(Tank.transform.Find("Turret").eulerAngles.z, 89f, 91f);

        var bullets = new HashSet<Bullet>();
        Host.Press(KeyCode.Mouse0);
        for (int frame = 0; frame < 100; frame++)
        {
            Host.Step();
            // A bullet stays live over many steps, so the set counts each shot once. With a reload
            // delay of 0.5 s, 100 steps give four or five shots, depending on where the first one
            // falls.
            bullets.UnionWith(Object.FindObjectsOfType<Bullet>());
        }
        Assert.InRange(bullets.Count, 4, 5);
        Assert.All(bullets, b => Assert.True(b.GetComponent<Rigidbody2D>().velocity.y > 2.9f));
    }

    [Fact]
    public void ShotCrateExplodesPaysHundredAndSometimesDrops()
    {
        Open("Game");
        // Cast works because Transform enumerates a copy of its children. Sorting by distance
        // makes crates[0] the crate nearest the tank.
        var crates = GameObject.Find("Stuff").transform.Cast<Transform>().OrderBy(c => Distance(c.position, Tank.transform.position)).ToList();
        var target = crates[0];
        Aim(target.position);
        Run("wait 2", "hold Mouse0 0.02");
        Until(() => target == null, 2);
        Assert.Equal("Score: 100", Text("Score"));
        Assert.NotNull(GameObject.Find("Explosion"));

        foreach (var crate in crates.Skip(1))
        {
            crate.GetComponent<BoxController>().BlowUp();
        }
        // Drops are random, so only bounds are checked: at least one, and at most a third of the
        // crates counted by integer division. For example, 10 crates allow 1 to 3.
        Assert.InRange(Object.FindObjectsOfType<PowerUp>().Length, 1, crates.Count / 3);
    }

    [Fact]
    public void EnemyPatrolsSpotsAimsFiresAndDiesToThreeHits()
    {
        Open("Game");
        ClearCrates();
        var enemy = One<EnemyController>();
        float spawnY = enemy.transform.position.y;
        Run("wait 1");
        // A 1 s patrol should move the enemy about 0.5 units up.
        Assert.InRange(enemy.transform.position.y - spawnY, 0.45f, 0.55f);

        Run("hold D 0.6", "hold W 11");
        var enemyShots = new HashSet<Bullet>();
        var shotFrames = new List<int>();
        int frameCount = 0;
        Action watch = () =>
        {
            frameCount++;
            // HashSet.Add is true only for a bullet not seen before, so each enemy shot records
            // the frame it first appeared in.
            shotFrames.AddRange(Object.FindObjectsOfType<Bullet>().Where(b => b.tag == "EnemyBullet" && enemyShots.Add(b)).Select(b => frameCount));
        };
        Until(() => Hearts() != "full full full", 6, watch);
        Assert.Equal("full full half", Hearts());
        var toTank = (Tank.transform.position - enemy.transform.position) / Distance(Tank.transform.position, enemy.transform.position);
        // This is the dot product of the enemy's up axis with the unit vector to the tank. Above
        // 0.95 means the enemy faces within about 18 degrees of the tank.
        Assert.True(enemy.transform.up.x * toTank.x + enemy.transform.up.y * toTank.y > 0.95f);

        var last = enemy.transform.position;
        var fired = new HashSet<Bullet>();
        Action lead = () =>
        {
            watch();
            var now = enemy.transform.position;
            float flight = Distance(now, Tank.transform.position) / 3f;
            // Leads the target. Velocity is the enemy's move in one frame divided by the frame
            // time, and flight is the distance over a bullet speed of 3. For example, 0.5 units/s
            // at 1.5 units gives 0.5 s of flight, so the aim is 0.25 units ahead.
            Aim(now + (now - last) / Time.deltaTime * flight);
            last = now;
            fired.UnionWith(Object.FindObjectsOfType<Bullet>().Where(b => b.tag == "PlayerBullet"));
        };
        // Steps 75 frames with the lead aim before the trigger is held, so the speed estimate has
        // settled by the time shots start.
        for (int frame = 0; frame < 75; frame++)
        {
            lead();
            Host.Step();
        }
        Host.Press(KeyCode.Mouse0);
        Until(() => enemy == null, 20, lead);
        Assert.Equal(3, fired.Count);
        // The enemy's first two shots must be 150 to 152 frames apart.
        Assert.InRange(shotFrames[1] - shotFrames[0], 150, 152);
        Assert.Equal("Score: 1000", Text("Score"));
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
    }

    [Fact]
    public void ClearedLevelsBlinkAndTheExitLeadsOnToTheBoss()
    {
        Open("Game");
        ClearCrates();
        var crate = Object.Instantiate(One<GameController>().box, new Vector3(-1.84f, -0.16f), Quaternion.identity, GameObject.Find("Stuff").transform);
        // Set after Instantiate returns, so after the crate's scripts have woken.
        crate.GetComponent<BoxController>().controller = One<GameController>();
        Run("hold D 0.6");
        Host.Press(KeyCode.W);
        for (int level = 1; level <= 3; level++)
        {
            var enemies = GameObject.Find("Enemies").transform;
            Assert.Equal(level, enemies.childCount);
            foreach (Transform enemy in enemies)
            {
                // Destroy takes effect at the end of the frame, and foreach walks a copy of the
                // children.
                Object.Destroy(enemy.gameObject);
            }
            var shown = new HashSet<bool>();
            // The set holds both true and false only once the text has both appeared and vanished
            // within 1 s, which is the blink.
            Until(() => shown.Count == 2, 1, () => shown.Add(GameObject.Find("GoGoGoText") != null));
            Until(() => Host.Scene == "Boss" || Text("Level") == "Level " + (level + 1), 25);
            if (level < 3)
            {
                ClearCrates();
            }
        }
        Host.Release(KeyCode.W);
        Run("wait 0.02");
        Assert.Equal("Boss", Host.Scene);
        Assert.Equal("Score: 100", Text("Score"));
        Assert.Equal("full full half", Hearts());
    }

    [Fact]
    public void ExplosionsCostHalfHeartsUntilGameOverWhoseButtonsWork()
    {
        Open("Game");
        ClearCrates();
        var controller = One<GameController>();
        controller.CreateExplosion(Tank.transform.position);
        Run("wait 0.6");
        Assert.Equal("full full half", Hearts());
        // Hits 2 to 6 add five explosions to the first, six in all. Three hearts hold six halves,
        // so every heart ends empty.
        for (int hit = 2; hit <= 6; hit++)
        {
            controller.CreateExplosion(Tank.transform.position);
            Run("wait 0.6");
        }
        Assert.Equal("empty empty empty", Hearts());
        Assert.Null(GameObject.Find("Player"));
        Assert.Equal("gameovered", controller.music.clip.name);
        Assert.True(controller.music.isPlaying);
        // The game-over overlay is read mid-fade, at an alpha near 0.3.
        Assert.InRange(GameObject.Find("GameOver(Clone)").GetComponent<Image>().color.a, 0.25f, 0.35f);
        Until(() => Host.Scene == "GameOver", 2.5f);

        Run("click Retry", "wait 0.04");
        Assert.Equal("Level 1", Text("Level"));
        // Each button leaves the GameOver scene, so it is loaded again before each click.
        Run("scene GameOver", "click Title", "wait 0.02");
        Assert.Equal("Title", Host.Scene);
        Run("scene GameOver", "click Quit");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void PickupsFlashHealSpeedUpAndRapidFireForFifteenSeconds()
    {
        Open("Game");
        ClearCrates();
        var controller = One<GameController>();
        var flashing = Object.Instantiate(controller.HealthPickup, new Vector3(0, 0), Quaternion.identity);
        var sprites = new HashSet<string>();
        // The set reaches two names only if the pickup's sprite alternates within 0.6 s.
        Until(() => sprites.Count == 2, 0.6f, () => sprites.Add(flashing.GetComponent<SpriteRenderer>().sprite.name));

        // First a half heart is lost, so the health pickup has something to restore.
        controller.CreateExplosion(Tank.transform.position);
        Run("wait 0.6");
        foreach (var pickup in new[] { controller.HealthPickup, controller.DoublespeedPickup, controller.RapidfirePickup })
        {
            // controller is set after Instantiate, once the pickup's scripts have woken.
            Object.Instantiate(pickup, Tank.transform.position, Quaternion.identity).GetComponent<PowerUp>().controller = controller;
        }
        Run("wait 0.02");
        Assert.Equal("full full full", Hearts());
        Assert.Equal("Score: 1500", Text("Score"));
        var turret = Tank.GetComponentInChildren<Turret>();
        Assert.Equal(37.5f, Tank.GetComponent<TankMover>().GetMaxSpeed());
        // Double speed raises the top speed from 15 to 37.5, a factor of 2.5. Rapid fire cuts the
        // reload delay from 0.5 to about a third of it.
        Assert.InRange(turret.reloadDelay, 0.16f, 0.17f);
        Run("wait 15");
        Assert.Equal(15f, Tank.GetComponent<TankMover>().GetMaxSpeed());
        Assert.Equal(0.5f, turret.reloadDelay);
    }

    [Fact]
    public void BossSlidesInFightsAndDiesThenCreditsFollow()
    {
        Open("Boss");
        var boss = One<BossController>();
        var start = Tank.transform.position;
        Run("hold W 2.5");
        // The tank stays exactly in place while the boss slides in, though W is held.
        Assert.Equal(start.x, Tank.transform.position.x);
        Assert.Equal(start.y, Tank.transform.position.y);
        Assert.InRange(boss.transform.position.x, 2.8f, 2.95f);
        Assert.InRange(boss.GetComponent<AudioSource>().volume, 0.35f, 0.45f);
        Until(() => Text("Level") == "Box the Boss", 2.6f);
        Assert.Equal(1.76f, boss.transform.position.x);
        Assert.NotNull(GameObject.Find("BossHealth"));

        var level = One<BossLevel>();
        Object.Instantiate(level.RapidfirePickup, Tank.transform.position, Quaternion.identity).GetComponent<PowerUp>().bossLevel = level;
        Aim(boss.transform.position);
        Host.Press(KeyCode.Mouse0);
        Until(() => Object.FindObjectsOfType<BossBullet>().Length == 1, 11.1f);
        Object.Instantiate(level.RapidfirePickup, Tank.transform.position, Quaternion.identity).GetComponent<PowerUp>().bossLevel = level;
        // The turret is read at the moment the first boss bullet exists. It then holds that angle
        // for 2.9 s and turns 40 to 50 degrees during the next second.
        var aimed = boss.turret.transform.eulerAngles.z;
        Assert.InRange(aimed, 85f, 95f);
        Run("wait 2.9");
        Assert.Equal(aimed, boss.turret.transform.eulerAngles.z);
        Run("wait 1");
        Assert.InRange(boss.turret.transform.eulerAngles.z - aimed, 40f, 50f);
        // The current score is parsed after the "Score: " prefix, so the boss reward can be
        // checked as a difference.
        int score = int.Parse(Text("Score").Substring("Score: ".Length));
        var fill = GameObject.Find("Fill").GetComponent<Image>();
        // An empty fill bar marks the boss's health at zero.
        Until(() => fill.fillAmount == 0, 15);
        Host.Release(KeyCode.Mouse0);
        Assert.Equal("full half empty", Hearts());
        Assert.Equal("Score: " + (score + 10000), Text("Score"));
        var dead = boss.turret.transform.eulerAngles.z;
        Run("wait 0.5");
        // After death the turret still turns, and animators are live.
        Assert.NotEqual(dead, boss.turret.transform.eulerAngles.z);
        Assert.NotEmpty(Object.FindObjectsOfType<Animator>());

        Run("wait 4.4");
        Assert.Equal("Boss", Host.Scene);
        // The scene must still be Boss 4.4 s after the kill and become Credits within the
        // following 1.2 s.
        Until(() => Host.Scene == "Credits", 1.2f);
        Run("wait 0.02");
        Assert.Equal("Score: " + (score + 10000), Text("Score"));
    }

    [Fact]
    public void CreditsShowTheScoreAndKeepANewHiscoreForTheTitle()
    {
        var main = GameObject.Find("main").GetComponent<Main>();
        main.score = 12500;
        Open("Credits");
        Assert.Equal("Score: 12500", Text("Score"));
        var banner = GameObject.Find("NewHiscore(Clone)").GetComponent<TextMeshProUGUI>();
        var alphas = new HashSet<float>();
        // Two distinct alphas within 0.6 s show that the new-hiscore banner blinks.
        Until(() => alphas.Count == 2, 0.6f, () => alphas.Add(banner.color.a));
        Run("click Title", "wait 0.04");
        Assert.Equal("Hiscore: 12500", Text("Hiscore"));

        main.score = 12000;
        Open("Credits");
        Assert.Null(GameObject.Find("NewHiscore(Clone)"));
        // A lower score shows no banner and leaves the stored hiscore at 12500.
        Assert.Equal(12500, main.hiscore);
    }

    [Fact]
    public void ExplosionRemovesItselfWhenItsAnimationEnds()
    {
        Open("Game");
        One<GameController>().CreateExplosion(new Vector3(0, 0.9f));
        Run("wait 0.46");
        Assert.NotNull(GameObject.Find("Explosion"));
        Run("wait 0.1");
        // The explosion is still present 0.46 s after it is created and is gone by 0.56 s.
        Assert.Null(GameObject.Find("Explosion"));
    }

    [Fact]
    public void WalkerMovesOneAxisAtATimeOnTheGridAnimatesFiresAndGetsHurt()
    {
        Open("Game");
        ClearCrates();
        var walker = new GameObject("Walker");
        walker.transform.position = new Vector3(0, 0.5f);
        walker.AddComponent<Rigidbody2D>();
        walker.AddComponent<BoxCollider2D>().size = new Vector2(0.16f, 0.16f);
        var animator = walker.AddComponent<Animator>();
        var sprite = walker.AddComponent<SpriteRenderer>();
        // AddComponent wakes each script at once on this active object, so gameMain is assigned
        // only after Player has woken.
        walker.AddComponent<Player>().gameMain = One<GameController>();

        // D and W are held together, yet only x changes. The walker moves along one axis at a
        // time, in whole grid steps such as 0 to 0.5.
        Run("hold D W 1");
        Assert.Equal("Base Layer.MoveHori", animator.playing);
        Assert.Equal(0.15f, animator.speed);
        Run("wait 0.1");
        // The animation runs at 0.15 while the walker moves and stops at 0 once it is idle.
        Assert.Equal(0f, animator.speed);
        Assert.InRange(walker.transform.position.x, 0.499f, 0.501f);
        Assert.Equal(0.5f, walker.transform.position.y);
        Run("hold A 0.2", "wait 0.02");
        Assert.True(sprite.flipX);
        Assert.InRange(walker.transform.position.x, 0.399f, 0.401f);
        Run("hold S 0.2", "wait 0.02");
        Assert.Equal("Base Layer.MoveDown", animator.playing);
        Assert.False(sprite.flipX);
        Assert.InRange(walker.transform.position.y, 0.399f, 0.401f);

        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        Run("hold Space 0.02");
        // Console output is restored before the assert, so later writes go to the original writer.
        Console.SetOut(console);
        Assert.Equal("Fire PlayerBullet!!!", log.ToString().Trim());

        One<GameController>().CreateExplosion(walker.transform.position);
        Run("wait 0.02");
        Assert.Equal("full full half", Hearts());
        var enemyBullet = new GameObject("EnemyBullet");
        enemyBullet.transform.position = walker.transform.position;
        // A bare object with only a collider and no body. The physics step pairs it with the
        // walker, whose body supplies the body side. Its tag stays Untagged, and only its name
        // marks it.
        enemyBullet.AddComponent<BoxCollider2D>().size = new Vector2(0.04f, 0.04f);
        Run("wait 0.6");
        Assert.Equal("full full empty", Hearts());
        Assert.True(enemyBullet == null);
    }
}
