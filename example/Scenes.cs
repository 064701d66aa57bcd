// The host's part: each scene's objects and prefabs built in code, as the editor's scene files would
// hold them. Art and sounds are blank placeholders with a name.
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Registers the resources and the five scenes, and boots the game.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Shared by the heart images of both Game and Boss.
    /// </summary>
    static readonly Sprite full = new Sprite("full");
    static readonly Sprite half = new Sprite("half");
    static readonly Sprite empty = new Sprite("empty");

    /// <summary>
    /// The prefabs that the levels and the boss stage share.
    /// </summary>
    class Prefabs
    {
        public GameObject root;
        public GameObject box;
        public GameObject explosion;
        public GameObject bullet;
        public GameObject enemyBullet;
        public GameObject healthPickup;
        public GameObject doublespeedPickup;
        public GameObject rapidfirePickup;
        public GameObject gameOver;
    }

    /// <summary>
    /// Forgets everything, registers the game's resources and scenes, then boots to Title.
    /// </summary>
    public static void Boot()
    {
        // Reset first, so booting again starts from nothing.
        Host.Reset();
        var main = new GameObject("Main");
        main.AddComponent<Main>();
        Host.AddResource("Main", main);
        Host.AddScene("Title", BuildTitle);
        Host.AddScene("Game", BuildGame);
        Host.AddScene("Boss", BuildBoss);
        Host.AddScene("Credits", BuildCredits);
        Host.AddScene("GameOver", BuildGameOver);
        Host.Boot(typeof(Main).Assembly, "Title");
    }

    static void BuildTitle()
    {
        var prefabs = Make("Prefabs");
        // An inactive parent keeps its children inactive in the hierarchy, so they serve only as
        // templates to copy.
        prefabs.SetActive(false);
        var canvas = Make("Canvas");
        var title = Make("Title").AddComponent<Title>();
        title.FadeToBlack = Make("FadeToBlack", prefabs);
        // Black at alpha 0, so the fade starts invisible.
        Picture(title.FadeToBlack, null, new Color(0, 0, 0, 0));
        title.FadeToBlack.AddComponent<FadeToBlack>();
        title.canvas = canvas;
        title.music = Music(title.gameObject, "title");
        title.music.volume = 0.5f;
        title.hiscoreText = Text(Make("Hiscore", canvas), "");
        title.startBtn = Button(canvas, "Start", title.StartGame);
        title.quitBtn = Button(canvas, "Quit", canvas.AddComponent<OnClickSceneChange>().OnQuit);
    }

    static void BuildGame()
    {
        var prefabs = Shared();
        var canvas = Make("Canvas");
        var controller = Make("GameController").AddComponent<GameController>();
        controller.explosionObj = prefabs.explosion;
        controller.bigExplosionObj = prefabs.explosion;
        controller.fullHeart = full;
        controller.halfHeart = half;
        controller.emptyHeart = empty;
        controller.box = prefabs.box;
        controller.EnemyObj = Enemy(prefabs);
        controller.GameOverObj = prefabs.gameOver;
        controller.HealthPickup = prefabs.healthPickup;
        controller.DoublespeedPickup = prefabs.doublespeedPickup;
        controller.RapidfirePickup = prefabs.rapidfirePickup;
        controller.enemyContainer = Make("Enemies");
        controller.stuff = Make("Stuff");
        controller.canvas = canvas;
        // Left empty and not stored; once the scene runs the tests expect it to read "Level 1".
        Text(Make("Level", canvas), "");
        controller.scoreText = Text(Make("Score", canvas), "");
        controller.heart1 = Picture(Make("Heart1", canvas), full, Color.white);
        controller.heart2 = Picture(Make("Heart2", canvas), full, Color.white);
        controller.heart3 = Picture(Make("Heart3", canvas), full, Color.white);
        controller.GoGoGo = Make("GoGoGo", canvas).AddComponent<gogogo>();
        controller.GoGoGo.GoGoGoText = Make("GoGoGoText", controller.GoGoGo.gameObject);
        Text(controller.GoGoGo.GoGoGoText, "GO GO GO");
        controller.GoGoGo.GoGoGoImg = Picture(Make("Arrow", controller.GoGoGo.gameObject), new Sprite("arrow"), Color.white);
        SetSounds(controller.gameObject, out controller.music, out controller.sfx, out controller.completed, out controller.gameovered, out controller.collected);
        // Only the controller is given here and the boss level is null; BuildBoss passes them the
        // other way round.
        controller.thePlayer = Player(prefabs.bullet, controller, null);
        // A trigger strip from x 2.40 to 2.56 and y -1.36 to 1.04, filling the inside height just
        // left of the right wall.
        var endLevel = Make("EndLevel", null, 2.48f, -0.16f, "BulletIgnore");
        Collider(endLevel, 0.16f, 2.4f, true);
        endLevel.AddComponent<EndLevelTrigger>().Controller = controller;
    }

    static void BuildBoss()
    {
        var prefabs = Shared();
        var canvas = Make("Canvas");
        var level = Make("BossLevel").AddComponent<BossLevel>();
        level.explosionObj = prefabs.explosion;
        level.bigExplosionObj = prefabs.explosion;
        level.fullHeart = full;
        level.halfHeart = half;
        level.emptyHeart = empty;
        level.box = prefabs.box;
        level.GameOverObj = prefabs.gameOver;
        // Placed under the inactive prefab root, so it is only a template.
        level.FadeToBlack = Make("FadeToCredits", prefabs.root);
        Picture(level.FadeToBlack, null, new Color(0, 0, 0, 0));
        level.FadeToBlack.AddComponent<FadeToCredits>();
        level.HealthPickup = prefabs.healthPickup;
        level.DoublespeedPickup = prefabs.doublespeedPickup;
        level.RapidfirePickup = prefabs.rapidfirePickup;
        level.heart1 = Picture(Make("Heart1", canvas), full, Color.white);
        level.heart2 = Picture(Make("Heart2", canvas), full, Color.white);
        level.heart3 = Picture(Make("Heart3", canvas), full, Color.white);
        level.BoxContainer = Make("Boxes");
        level.HealthBarObj = Make("BossHealth", canvas);
        // Hidden until the game shows it.
        level.HealthBarObj.SetActive(false);
        level.HealthBar = Make("Fill", level.HealthBarObj);
        Picture(level.HealthBar, new Sprite("bar"), Color.white);
        level.LevelText = Make("Level", canvas);
        Text(level.LevelText, "Boss");
        level.canvas = canvas;
        level.scoreText = Text(Make("Score", canvas), "");
        SetSounds(level.gameObject, out level.music, out level.sfx, out level.completed, out level.gameovered, out level.collected);
        level.thePlayer = Player(prefabs.bullet, null, level);

        // A template under the inactive root, like the other prefabs.
        var bossBullet = Make("BossBullet", prefabs.root);
        bossBullet.AddComponent<Rigidbody2D>();
        Collider(bossBullet, 0.08f, 0.08f, true);
        bossBullet.AddComponent<BossBullet>();

        // Starts at x 4, beyond the outside of the right wall at 2.72.
        var boss = Make("Boss", null, 4f, -0.16f);
        var controller = boss.AddComponent<BossController>();
        level.theBoss = boss;
        controller.bossLevel = level;
        controller.turret = Make("Turret", boss);
        controller.barrel = Make("Barrel", controller.turret, 0f, 0.3f);
        controller.bossBullet = bossBullet;
        // Relies on Player making a child named "Tank".
        controller.thePlayer = level.thePlayer.transform.Find("Tank").gameObject;
        controller.Explosions = prefabs.explosion;
        // The boss plays its shots through the level's sfx source.
        controller.bulletSfx = level.sfx;
        // Starts silent.
        Music(boss, "boss").volume = 0;
        Collider(boss, 0.5f, 0.8f, true);
    }

    static void BuildCredits()
    {
        var prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        var canvas = Make("Canvas");
        var credits = Make("Credits").AddComponent<Credits>();
        credits.canvas = canvas;
        credits.scoreText = Text(Make("Score", canvas), "");
        credits.newHiscore = Make("NewHiscore", prefabs);
        Text(credits.newHiscore, "New Hiscore!");
        credits.newHiscore.AddComponent<Blinking>();
        Button(canvas, "Title", canvas.AddComponent<OnClickSceneChange>().OnSceneLoadTitle);
    }

    static void BuildGameOver()
    {
        var canvas = Make("Canvas");
        var sceneChange = canvas.AddComponent<OnClickSceneChange>();
        Text(Make("GameOverText", canvas), "GAME OVER");
        Button(canvas, "Retry", sceneChange.OnSceneLoadGame);
        Button(canvas, "Title", sceneChange.OnSceneLoadTitle);
        Button(canvas, "Quit", sceneChange.OnQuit);
    }

    /// <summary>
    /// The camera, the walls and the prefabs of the scenes that have the tank.
    /// </summary>
    static Prefabs Shared()
    {
        // Make sets z to 0; the position is set again with z -10 so the camera stands in front of
        // the z-0 plane.
        var camera = Make("Main Camera", null, 0.08f, -0.16f, "MainCamera");
        camera.transform.position = new Vector3(0.08f, -0.16f, -10f);
        // Size 1.4 shows 2.8 units of height, from y -1.56 to 1.24; the walls span -1.52 to 1.20,
        // leaving 0.04 above and below.
        camera.AddComponent<Camera>().orthographicSize = 1.4f;
        var map = Make("map");
        // The four walls are solid colliders on one object, told apart by offset. The inside runs
        // from x -2.40 to 2.56 and from y -1.36 to 1.04.
        Collider(map, 0.16f, 2.72f, false).offset = new Vector2(-2.48f, -0.16f);
        Collider(map, 0.16f, 2.72f, false).offset = new Vector2(2.64f, -0.16f);
        Collider(map, 5.28f, 0.16f, false).offset = new Vector2(0.08f, -1.44f);
        Collider(map, 5.28f, 0.16f, false).offset = new Vector2(0.08f, 1.12f);

        var prefabs = new Prefabs { root = Make("Prefabs") };
        prefabs.root.SetActive(false);
        prefabs.box = Make("Box", prefabs.root, 0f, 0f, "Box");
        Collider(prefabs.box, 0.16f, 0.16f, false);
        prefabs.box.AddComponent<BoxController>();
        prefabs.explosion = Make("Explosion", prefabs.root, 0f, 0f, "Explosion");
        Collider(prefabs.explosion, 0.24f, 0.24f, true);
        var animator = prefabs.explosion.AddComponent<Animator>();
        // Explode lasts 0.5 s and then passes to Done, whose behaviour is ExplosionFinished.
        animator.AddState("Explode", 0.5f, "Done");
        animator.AddState("Done", 0f, null, new ExplosionFinished());
        prefabs.bullet = Bullet(prefabs.root, "Bullet", "PlayerBullet");
        prefabs.enemyBullet = Bullet(prefabs.root, "EnemyBullet", "EnemyBullet");
        // whichPowerUp is 0 for health, 1 for double speed and 2 for rapid fire.
        prefabs.healthPickup = Pickup(prefabs.root, "HealthPickup", 0);
        prefabs.doublespeedPickup = Pickup(prefabs.root, "DoublespeedPickup", 1);
        prefabs.rapidfirePickup = Pickup(prefabs.root, "RapidfirePickup", 2);
        prefabs.gameOver = Make("GameOver", prefabs.root);
        Picture(prefabs.gameOver, null, new Color(0, 0, 0, 0));
        prefabs.gameOver.AddComponent<FadeToGameOver>();
        Text(Make("GameOverText", prefabs.gameOver), "GAME OVER");
        return prefabs;
    }

    /// <summary>
    /// The player: a root that reads input and gives power-ups, the tank, its turret and barrel.
    /// </summary>
    static GameObject Player(GameObject bullet, GameController controller, BossLevel bossLevel)
    {
        // Starts at x -2.24, 0.16 inside the left wall.
        var player = Make("Player", null, -2.24f, -0.16f);
        player.AddComponent<PlayerInput>();
        var givePowerUp = player.AddComponent<GivePowerUp>();
        // The tag goes on the tank, not on the player root.
        var tank = Make("Tank", player, 0f, 0f, "Player");
        tank.AddComponent<Rigidbody2D>();
        Collider(tank, 0.14f, 0.14f, false);
        givePowerUp.tankMover = tank.AddComponent<TankMover>();
        var tankController = tank.AddComponent<TankController>();
        tankController.controller = controller;
        tankController.bossLevel = bossLevel;
        var turret = Make("Turret", tank);
        turret.AddComponent<AimTurret>();
        givePowerUp.turret = turret.AddComponent<Turret>();
        givePowerUp.turret.bulletPrefab = bullet;
        givePowerUp.turret.barrel = Make("Barrel", turret, 0.1f, 0f);
        // The barrel sits 0.1 along the turret's x axis and is turned -90 degrees.
        givePowerUp.turret.barrel.transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
        return player;
    }

    static GameObject Enemy(Prefabs prefabs)
    {
        var enemy = Make("Enemy", prefabs.root, 0f, 0f, "Enemy");
        Collider(enemy, 0.16f, 0.16f, false);
        var controller = enemy.AddComponent<EnemyController>();
        controller.tankBase = Make("TankBase", enemy);
        controller.turret = Make("Turret", enemy);
        controller.turretBarrel = Make("Barrel", controller.turret, 0f, 0.1f);
        controller.bulletPrefab = prefabs.enemyBullet;
        controller.Explosion = prefabs.explosion;
        var spot = Make("Spot", enemy, 0f, 0f, "BulletIgnore");
        // A trigger area 2.4 by 2.6 around the enemy.
        Collider(spot, 2.4f, 2.6f, true);
        spot.AddComponent<SpotPlayer>();
        return enemy;
    }

    static GameObject Bullet(GameObject root, string name, string ignoreTag)
    {
        var bullet = Make(name, root);
        bullet.AddComponent<Rigidbody2D>();
        Collider(bullet, 0.04f, 0.04f, true);
        // Player bullets get "PlayerBullet" as ignoreTag and enemy bullets get "EnemyBullet".
        bullet.AddComponent<Bullet>().ignoreTag = ignoreTag;
        return bullet;
    }

    static GameObject Pickup(GameObject root, string name, int whichPowerUp)
    {
        var pickup = Make(name, root, 0f, 0f, "PowerUps");
        Collider(pickup, 0.12f, 0.12f, true);
        var powerUp = pickup.AddComponent<PowerUp>();
        powerUp.whichPowerUp = whichPowerUp;
        powerUp.spr1 = new Sprite(name + "1");
        powerUp.spr2 = new Sprite(name + "2");
        // The pickup shows spr1 first.
        pickup.AddComponent<SpriteRenderer>().sprite = powerUp.spr1;
        return pickup;
    }

    static void SetSounds(GameObject owner, out AudioSource music, out AudioSource sfx, out AudioClip completed, out AudioClip gameovered, out AudioClip collected)
    {
        music = Music(owner, "music");
        sfx = owner.AddComponent<AudioSource>();
        completed = new AudioClip("completed");
        gameovered = new AudioClip("gameovered");
        collected = new AudioClip("collected");
    }

    static AudioSource Music(GameObject owner, string clip)
    {
        var music = owner.AddComponent<AudioSource>();
        music.clip = new AudioClip(clip);
        // Play is called while building, so the music runs from the start of the scene.
        music.Play();
        return music;
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        // With no parent, parent?.transform is null and the object stays at the root.
        g.transform.SetParent(parent?.transform);
        // Local position, so a child's x and y are relative to its parent.
        g.transform.localPosition = new Vector3(x, y);
        return g;
    }

    static BoxCollider2D Collider(GameObject g, float width, float height, bool trigger)
    {
        var collider = g.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = trigger;
        return collider;
    }

    static TextMeshProUGUI Text(GameObject g, string text)
    {
        var label = g.AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static Image Picture(GameObject g, Sprite sprite, Color color)
    {
        var image = g.AddComponent<Image>();
        image.sprite = sprite;
        image.color = color;
        return image;
    }

    static Button Button(GameObject canvas, string name, UnityAction onClick)
    {
        var g = Make(name, canvas);
        // The name is used as the label and as the name that "click" looks for.
        Text(g, name);
        var button = g.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }
}
