// Scene 0 built in code, as the scene file would hold it (that file does not exist here). Prefabs
// live under an inactive root; the scene's objects are activated once every field is set.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class SceneZero
{
    /// <summary>
    /// GroundLayer is both the ground's layer and, as 1 &lt;&lt; 8 = 256, the fighter's ground
    /// mask; FighterLayer goes on the fighter root and its Body.
    /// </summary>
    public const int GroundLayer = 8, FighterLayer = 10;

    /// <summary>Registers the build as build index 0 and loads it.</summary>
    public static void Load()
    {
        SceneManager.Register(0, Build);
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Makes a named object under parent and puts it at (x, y, 0) relative to that parent.
    /// </summary>
    static GameObject Node(string name, Transform parent, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static T Add<T>(string name, Transform parent) where T : Component, new() => Node(name, parent).AddComponent<T>();

    static UnityEvent Event(UnityAction action)
    {
        var e = new UnityEvent();
        e.AddListener(action);
        return e;
    }

    /// <summary>
    /// Everything is made under inactive roots because AddComponent wakes a component at once when
    /// its object is active, so no Awake or OnEnable runs before the fields below are filled in.
    /// </summary>
    static void Build()
    {
        var prefabs = new GameObject("Prefabs");
        // Prefabs stays inactive, so its templates never start or update; only copies made from
        // them run.
        prefabs.SetActive(false);
        var guns = new List<Item_Core>
        {
            Gun("Pistol", 12, 0.4f, 1, prefabs.transform),
            Gun("AK47", 30, 0.1f, 2, prefabs.transform),
            Gun("ShotGun", 6, 0.8f, 3, prefabs.transform),
        };

        var pack = Node("BonusPack", prefabs.transform);
        // The pack is itself inactive, so a copy made with Instantiate, which drops the parent,
        // still starts inactive.
        pack.SetActive(false);
        pack.AddComponent<CircleCollider2D>();
        var bonusPack = pack.AddComponent<BonusPack>();
        bonusPack.ItemSpawn = Node("ItemSpawn", pack.transform).transform;
        // guns[0] is the Pistol; the cast holds because Gun always adds an Item_Gun.
        bonusPack.item = (Item_Gun)guns[0];

        var scene = new GameObject("Scene");
        scene.SetActive(false);
        var camera = Add<Camera>("Main Camera", scene.transform);
        camera.gameObject.tag = "MainCamera";
        var ground = Add<CircleCollider2D>("Ground", scene.transform);
        ground.gameObject.layer = GroundLayer;
        ground.radius = 1000;
        ground.transform.localPosition = new Vector3(0, -1000, 0);

        // The UI elements are plain children of the scene root; there is no canvas.
        var ui = scene.transform;
        var gm = Add<GameManager>("GameManager", scene.transform);
        gm.inputField = Add<InputField>("NickName", ui);
        gm.TimerText = Add<Text>("Timer", ui);
        gm.textEnd = Add<Text>("End", ui);
        gm.textScoreEnd = Add<Text>("Score", ui);
        // Four spawns at x = -6, -2, 2 and 6, half a unit up, one per entry of ColorPlayers.
        gm.spawnPlayers = new[] { -6f, -2f, 2f, 6f }.Select(x => Node("Spawn", scene.transform, x, 0.5f).transform).ToArray();
        gm.ColorPlayers = new[] { new Color(0.2f, 0.4f, 1), new Color(1, 0.5f, 0), new Color(0.3f, 0.8f, 0.3f), new Color(0.7f, 0.3f, 0.9f) };
        gm.Times = new[] { 60f, 90f, 120f };
        gm.t = 0;
        gm._enemy = Fighter(prefabs.transform);
        gm.bonusPack = bonusPack;
        gm.ItemSpawned = guns;
        gm.OnEndGame = Event(gm.End);

        var loader = Add<FakeLoader>("Loader", ui);
        loader.image = Add<Image>("LoaderBar", ui);
        loader.textState = Add<Text>("LoaderText", ui);
        loader.queue = new[]
        {
            new FakeLoader.QueueClass { text = "Loading fighters", percent = 30, waitTime = 0.2f },
            new FakeLoader.QueueClass { text = "Loading arena", percent = 70, waitTime = 0.2f },
            new FakeLoader.QueueClass { text = "Ready", percent = 100, waitTime = 0.2f },
        };
        // When the loader ends, gm.StartGame runs; its queue steps rise 30, 70, then 100 percent.
        loader.OnEndLoad = Event(gm.StartGame);

        Add<PlayerReady>("Intro", ui).OnEndAnimationEvent = Event(gm.EventStart);
        var shoot = Add<ButtonImage>("Shoot", ui);
        shoot.OnDown = Event(() => gm.Shooter(true));
        shoot.OnUp = Event(() => gm.Shooter(false));

        Add<PlayGamesServices>("PlayGames", scene.transform);
        var ads = Add<AdMobShowed>("Ads", scene.transform);
        ads.appID = "example-app";
        ads.bannerAdsId = "example-banner";
        ads.interstitialAdsId = "example-interstitial";
        ads.videoAdsId = "example-video";
        Add<Consolation.Console>("Console", scene.transform);

        // Activating the root wakes every component below it in one pass, while Prefabs and the
        // pack stay asleep.
        scene.SetActive(true);
    }

    /// <summary>
    /// Builds a bullet template and a gun template side by side under prefabs; gun.bullet points at
    /// the bullet's BullScr, which Item_Gun.Shoot clones per shot.
    /// </summary>
    static Item_Core Gun(string name, int ammo, float shootSpeed, int animState, Transform prefabs)
    {
        var bullet = Node(name + "Bullet", prefabs);
        var bull = bullet.AddComponent<BullScr>();
        bull.rb2d = bullet.AddComponent<Rigidbody2D>();
        bullet.AddComponent<CircleCollider2D>().radius = 0.1f;

        var gun = Add<Item_Gun>(name, prefabs);
        gun.Name = name;
        gun.ammo = ammo;
        gun.ShootSpeed = shootSpeed;
        gun.gunAnimState = animState;
        gun.bullet = bull;
        return gun;
    }

    /// <summary>
    /// Builds the fighter template; its fields point only at objects inside this root, so a copy
    /// made by Instantiate has them pointed at its own parts.
    /// </summary>
    static GameObject Fighter(Transform prefabs)
    {
        var root = Node("Fighter", prefabs);
        root.layer = FighterLayer;
        var pc = root.AddComponent<PlayerControl>();
        var cc = root.AddComponent<characterController>();
        cc.rigidbody2D = root.AddComponent<Rigidbody2D>();
        cc.animator = root.AddComponent<Animator>();
        root.AddComponent<CharacterAnimator>().character = cc;
        pc.cController = cc;

        var body = Add<CircleCollider2D>("Body", root.transform);
        body.gameObject.tag = "Player";
        body.gameObject.layer = FighterLayer;
        cc.Collide2d = body;
        cc.collide = body.gameObject;
        // Only layer 8, the ground, counts as ground for this mask.
        cc.whatIsGround = 1 << GroundLayer;
        cc.groundCheck = Node("GroundCheck", root.transform, 0, -0.5f).transform;
        cc.WeaponHand = Node("WeaponHand", root.transform, 0.5f, 0).transform;
        // Two fists, 0.6 and 0.8 units ahead, both starting disabled.
        cc.collides = new[] { Fist(root, 0.6f), Fist(root, 0.8f) };
        cc.surfEffector = Add<SurfaceEffector2D>("Surface", root.transform);

        pc.tMesh = Add<TextMesh>("Nick", root.transform);
        var bar = Node("Bar", Node("Canvas", root.transform).transform);
        var life = new GameObject("Life");
        // Life needs a RectTransform, which replaces its default Transform, and is parented only
        // afterwards, since parenting first would leave the new RectTransform without a parent.
        life.AddComponent<RectTransform>();
        life.transform.SetParent(bar.transform, false);
        pc.lifeimg = life.AddComponent<Image>();
        pc.mRender = Add<SkinnedMeshRenderer>("Mesh", root.transform);
        pc.mRender.material = new Material();
        return root;
    }

    static CircleCollider2D Fist(GameObject root, float x)
    {
        var fist = Node("Fist", root.transform, x, 0).AddComponent<CircleCollider2D>();
        fist.enabled = false;
        return fist;
    }
}
