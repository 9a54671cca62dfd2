// The host's part: the "menu" and "main" scenes and their prefabs, as the Unity editor would hold them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Physics layer numbers; they feed IgnoreLayerCollision below and bit masks such as 1 &lt;&lt;
    /// MonsterLayer, which is 512.
    /// </summary>
    public const int PlayerLayer = 8, MonsterLayer = 9, PlayerShotLayer = 10, MonsterShotLayer = 11, ItemLayer = 12;
    /// <summary>
    /// Prefabs by name, filled by Prefab and Window; it is static and written with the indexer, so
    /// building the main scene again replaces entries instead of failing on a duplicate key.
    /// </summary>
    public static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    /// <summary>
    /// Parent of every prefab; MainScene sets it before the first Prefab or Window call, and Menu
    /// never does, so those helpers only work inside MainScene.
    /// </summary>
    static Transform holder;

    public static void Menu()
    {
        GameObject canvas = Panel("Canvas", null, 0, 0, 1, 1);
        // The menu script sits on the canvas and both buttons are wired to its methods.
        var menu = canvas.AddComponent<MenuStartButton>();
        ButtonAt("Start", canvas, 0.4f, 0.5f, 0.6f, 0.6f).onClick.AddListener(menu.ClickStart);
        ButtonAt("Exit", canvas, 0.4f, 0.35f, 0.6f, 0.45f).onClick.AddListener(menu.ClickExit);
    }

    public static void MainScene()
    {
        // Each shot stays off its own side; only the player picks items up.
        int[,] ignored = { { PlayerLayer, PlayerShotLayer }, { PlayerShotLayer, PlayerShotLayer }, { PlayerShotLayer, MonsterShotLayer },
            { MonsterLayer, MonsterShotLayer }, { MonsterShotLayer, MonsterShotLayer }, { MonsterLayer, MonsterLayer },
            { ItemLayer, MonsterLayer }, { ItemLayer, PlayerShotLayer }, { ItemLayer, MonsterShotLayer }, { ItemLayer, ItemLayer } };
        // Ten layer pairs, one per row; GetLength(0) counts the rows.
        for (int i = 0; i < ignored.GetLength(0); i++)
        {
            Physics.IgnoreLayerCollision(ignored[i, 0], ignored[i, 1]);
        }
        holder = Make("Prefabs", null).transform;
        // Deactivating the holder makes each prefab under it inactive in the hierarchy, so
        // Game.Show and Game.Click skip them.
        holder.gameObject.SetActive(false);

        GameObject hitEffect = Look(Prefab("HitEffect", 0));
        GameObject deathEffect = Look(Prefab("DeathEffect", 0));
        // Player shots fly at 20 with damage 10 and knockback 5; monster shots fly at 10 with the
        // same damage and no knockback.
        GameObject shot = Shot("Shot", PlayerShotLayer, 20, 10, 5, hitEffect);
        GameObject monsterShot = Shot("MonsterShot", MonsterShotLayer, 10, 10, 0, hitEffect);
        GameObject explosion = Look(Prefab("Explosion", 0));
        // Two chained states: Explode runs for 0.5 s, then Done is entered and its DeathBehavior
        // receives OnStateEnter.
        explosion.AddComponent<Animator>().states = new[] { new AnimatorState { name = "Explode", length = 0.5f },
            new AnimatorState { name = "Done", behaviours = new StateMachineBehaviour[] { new DeathBehavior() } } };
        GameObject shell = Look(Prefab("Shell", PlayerShotLayer));
        Collide<SphereCollider>(shell).radius = 0.3f;
        shell.AddComponent<Rigidbody>();
        var explosive = shell.AddComponent<Explosive>();
        explosive.damage = 50;
        explosive.explosionMask = 1 << MonsterLayer;
        explosive.explosionParticle = explosion;

        // Arm takes the delay between attacks and then the ammo: the gun never runs out, the
        // shotgun has 5, the bomb 3 and the laser 300.
        Weapon gun = Arm<Weapon>("Gun", shot, 0.3f, Mathf.Infinity);
        Weapon shotgun = Arm<Shotgun>("Shotgun", shot, 0.6f, 5);
        Weapon bomb = Arm<Bomb>("Bomb", shell, 1, 3);
        Laser laser = Arm<Laser>("Laser", null, 0, 300);
        // The laser has no bullet and no one-shot fire sound; its sound is the 0.5 s clip on its
        // own AudioSource, and a LineRenderer and a ParticleSystem go on its muzzle.
        laser.fireSound = null;
        laser.gameObject.AddComponent<AudioSource>().clip = Clip("LaserSound", 0.5f);
        laser.muzzle.gameObject.AddComponent<LineRenderer>();
        laser.muzzle.gameObject.AddComponent<ParticleSystem>();
        laser.dps = 40;
        laser.hitMask = 1 << MonsterLayer;
        laser.hitEffect = hitEffect;
        laser.effectInterval = 0.2f;

        // Monster takes health and then value: an Orc has 30 health and is worth 1.
        Orc orc = Monster<Orc>("Orc", 30, 1, deathEffect);
        // The sword hitbox is a trigger of radius 0.8, one unit ahead at height 1, on the monster
        // layer so it ignores other monsters, and it starts inactive.
        orc.swordHit = Make("SwordHit", orc.transform, new Vector3(0, 1, 1), MonsterLayer);
        Collide<SphereCollider>(orc.swordHit).radius = 0.8f;
        orc.swordHit.AddComponent<SwordHit>().damage = 10;
        orc.swordHit.SetActive(false);
        Gremlin gremlin = Monster<Gremlin>("Gremlin", 20, 1, deathEffect);
        gremlin.attackInterval = 1.5f;
        gremlin.bullet = monsterShot;
        gremlin.muzzle = Make("Muzzle", gremlin.transform, new Vector3(0, 1, 0.8f)).transform;
        Caster caster = Monster<Caster>("Caster", 40, 2, deathEffect);
        caster.attackInterval = 3;
        caster.bullet = monsterShot;
        caster.muzzle = Make("Muzzle", caster.transform, new Vector3(0, 1, 0.8f)).transform;
        Beast beast = Monster<Beast>("Beast", 60, 3, deathEffect);
        Collide<BoxCollider>(Make("HitBox", beast.transform, Vector3.up, MonsterLayer)).size = new Vector3(1.6f, 2, 1.6f);

        GameObject player = Make("Player", null, Vector3.zero, PlayerLayer);
        player.tag = "Player";
        player.AddComponent<CharacterController>().center = Vector3.up;
        player.AddComponent<AudioSource>().clip = Clip("Hit", 0.3f);
        var playerScript = player.AddComponent<Player>();
        playerScript.moveSpeed = 5;
        playerScript.graphics = Look(Make("PlayerGraphics", player.transform, Vector3.up));
        playerScript.graphics.AddComponent<Animator>();
        playerScript.baseWeaponPrefab = gun.gameObject;

        GameObject rig = Make("CameraRig", null);
        rig.AddComponent<CameraFollow>().target = player.transform;
        GameObject camera = Make("Main Camera", rig.transform, new Vector3(0, 20, 0));
        camera.tag = "MainCamera";
        // A 90 degree turn about X points the camera's forward down the Y axis, so from 20 units
        // up it looks straight down on the rig.
        camera.transform.localRotation = Quaternion.Euler(90, 0, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>().enabled = false;

        GameObject controller = Make("GameController", null);
        controller.tag = "GameController";
        var manager = controller.AddComponent<GlobalManager>();
        controller.AddComponent<AudioManager>().audioPrefab = Prefab("Audio", 0);
        prefabs["Audio"].AddComponent<AudioSource>();

        // A 40 x 1 x 40 box centred at y = -0.5 puts the ground's top face at y = 0.
        Look(Make("Ground", null, new Vector3(0, -0.5f, 0))).AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);
        var spawner = Make("MonsterSpawner", null).AddComponent<MonsterSpawner>();
        spawner.spawnInterval = 5;
        spawner.spawnIntervalRamp = 1.5f;
        spawner.maxValue = 8;
        spawner.spawnPoints = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            // turn is 0, 90, 180 and 270 degrees about Y; even i gives walls 32 wide along X and
            // odd i gives walls 32 long along Z, matching their places 16 units out.
            Quaternion turn = Quaternion.Euler(0, 90 * i, 0);
            Make("Wall", null, turn * new Vector3(0, 1, 16)).AddComponent<BoxCollider>().size = i % 2 == 0 ? new Vector3(32, 4, 1) : new Vector3(1, 4, 32);
            // Each spawn point lies 14 units out on the side opposite its wall: for i = 0 the wall
            // is at z = 16 and the point at z = -14, 2 units inside the far wall.
            spawner.spawnPoints[i] = Make("SpawnPoint", spawner.transform, turn * new Vector3(0, 0, -14)).transform;
            spawner.spawnPoints[i].rotation = turn;
        }
        // Four packs with priorities 3, 2, 1 and 1; only the orc pack holds two monsters.
        spawner.monsterPacks = new[] { Pack(spawner, 3, orc, orc), Pack(spawner, 2, gremlin), Pack(spawner, 1, caster), Pack(spawner, 1, beast) };

        GameObject canvas = Panel("Canvas", null, 0, 0, 1, 1);
        Text score = Label("ScoreText", canvas, 0, 0.92f, 0.3f, 1, "Score: 0");
        score.gameObject.AddComponent<ScoreText>().plusText = Label("PlusText", canvas, 0.3f, 0.92f, 0.4f, 1, "");
        score.GetComponent<ScoreText>().plusText.color = new Color(1, 1, 0, 0);
        Label("AmmoText", canvas, 0, 0.84f, 0.3f, 0.92f, "").gameObject.AddComponent<AmmoText>();
        GameObject health = Panel("HealthBar", canvas, 0.6f, 0.94f, 1, 1);
        health.AddComponent<Image>().color = Color.red;
        health.AddComponent<HealthBar>();
        GameObject freeze = Panel("FreezeScreen", canvas, 0, 0, 1, 1);
        // The freeze image starts disabled, so Game.Show leaves it out.
        freeze.AddComponent<Image>().enabled = false;
        var freezeScreen = freeze.AddComponent<FreezeScreen>();
        freezeScreen.flashColor = Color.white;
        freezeScreen.blueColor = new Color(0.3f, 0.5f, 1, 0.4f);
        GameObject windows = Panel("WindowContainer", canvas, 0, 0, 0.5f, 0.8f);
        windows.tag = "WindowContainer";
        manager.gameOverText = Label("GameOver", canvas, 0.3f, 0.3f, 0.7f, 0.7f, "Game Over").gameObject;
        ButtonAt("Reload", manager.gameOverText, 0.1f, 0.1f, 0.45f, 0.3f).onClick.AddListener(manager.Reload);
        ButtonAt("Exit", manager.gameOverText, 0.55f, 0.1f, 0.9f, 0.3f).onClick.AddListener(manager.Exit);
        // Deactivating the game-over label also hides its Reload and Exit children from Game.Show
        // and Game.Click until it is made active.
        manager.gameOverText.SetActive(false);
        Label("Tutorial", canvas, 0.2f, 0.2f, 0.8f, 0.8f, "Move with the keys, aim with the mouse, hold Fire to shoot, click item windows").gameObject.AddComponent<Tutorial>();
        Make("EventSystem", null).AddComponent<EventSystem>();

        GameObject itemSpawner = Make("ItemSpawner", null, new Vector3(0, 0.5f, 0));
        itemSpawner.AddComponent<AudioSource>().clip = Clip("Pickup", 0.3f);
        var items = itemSpawner.AddComponent<ItemSpawner>();
        items.size = new Vector3(24, 0, 24);
        items.spawnInterval = 4;
        items.maxItem = 3;
        // Eight pickups, each made by Item from a window prefab: four power windows, three weapon
        // windows and the gold window.
        items.itemsToSpawn = new[] { Item(Power<BootsButton>("Boots")), Item(Power<MedikitButton>("Medikit")), Item(Power<ShieldButton>("Shield")),
            Item(Power<FreezeButton>("Freeze")), Item(Armory(shotgun)), Item(Armory(bomb)), Item(Armory(laser)), Item(Window<GoldWindow>("Gold")) };
        // The deposit zone shares the item layer, so by the ignore table it does not meet monsters
        // or shots.
        GameObject deposit = Look(Make("DepositZone", null, new Vector3(-12, 1, -12), ItemLayer));
        Collide<BoxCollider>(deposit).size = new Vector3(3, 2, 3);
        deposit.AddComponent<AudioSource>().clip = Clip("Deposit", 0.5f);
        deposit.AddComponent<DepositZone>();

        Look(Make("Sign", null, new Vector3(0, 2, 6))).AddComponent<Billboard>();
        Make("Kill", null).AddComponent<Kill>();
    }

    static GameObject Make(string name, Transform parent, Vector3 position = default, int layer = 0)
    {
        var g = new GameObject(name) { layer = layer };
        // Passing false keeps the local values, so the position set next is relative to the
        // parent, or in world space when parent is null.
        g.transform.SetParent(parent, false);
        g.transform.localPosition = position;
        return g;
    }

    /// <summary>
    /// Needs holder to be set; the new object is stored under its name, replacing any earlier
    /// prefab of that name.
    /// </summary>
    static GameObject Prefab(string name, int layer)
    {
        return prefabs[name] = Make(name, holder, Vector3.zero, layer);
    }

    // Blank art: a renderer and an empty mesh.
    static GameObject Look(GameObject g)
    {
        g.AddComponent<MeshRenderer>();
        g.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = g.name };
        return g;
    }

    static T Collide<T>(GameObject g) where T : Collider, new()
    {
        var c = g.AddComponent<T>();
        c.isTrigger = true;
        return c;
    }

    static AudioClip Clip(string name, float seconds)
    {
        // Mono at 44100 Hz: 0.3 seconds gives 13230 samples, and the cast drops any fraction of a
        // sample.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    static GameObject Shot(string name, int layer, float velocity, float damage, float knockback, GameObject hitEffect)
    {
        GameObject g = Look(Prefab(name, layer));
        Collide<SphereCollider>(g).radius = 0.2f;
        g.AddComponent<Rigidbody>().useGravity = false;
        var p = g.AddComponent<Projectile>();
        p.velocity = velocity;
        p.damage = damage;
        p.knockback = knockback;
        p.hitEffect = hitEffect;
        return g;
    }

    static T Arm<T>(string name, GameObject bullet, float attackDelay, float ammo) where T : Weapon, new()
    {
        GameObject g = Prefab(name, 0);
        var w = g.AddComponent<T>();
        w.bulletPrefab = bullet;
        w.attackDelay = attackDelay;
        w.ammo = ammo;
        // Each weapon gets a muzzle one unit up and 0.8 ahead, and a graphics prefab named after
        // it plus "Graphics", also under the holder.
        w.muzzle = Make("Muzzle", g.transform, new Vector3(0, 1, 0.8f)).transform;
        w.graphicsPrefab = Look(Prefab(name + "Graphics", 0));
        w.fireSound = Clip(name + "Fire", 0.3f);
        return w;
    }

    static T Monster<T>(string name, float health, float value, GameObject deathEffect) where T : Monster, new()
    {
        GameObject g = Prefab(name, MonsterLayer);
        g.AddComponent<CharacterController>().center = Vector3.up;
        Look(Make(name + "Graphics", g.transform, Vector3.up)).AddComponent<Animator>();
        var m = g.AddComponent<T>();
        m.health = health;
        m.value = value;
        m.deathEffect = deathEffect;
        return m;
    }

    static MonsterPack Pack(MonsterSpawner spawner, float priority, params Monster[] monsters)
    {
        // The pack is named after its first monster, so at least one monster is required; with
        // none, monsters[0] throws.
        var pack = Make(monsters[0].gameObject.name + "Pack", spawner.transform, Vector3.zero).AddComponent<MonsterPack>();
        pack.priority = priority;
        pack.monstersPrefab = new GameObject[monsters.Length];
        pack.monstersPosition = new Transform[monsters.Length];
        for (int i = 0; i < monsters.Length; i++)
        {
            pack.monstersPrefab[i] = monsters[i].gameObject;
            // Places are 2 units apart and centred on the pack: two monsters sit at x = -1 and 1,
            // and a single one at 0.
            pack.monstersPosition[i] = Make("Place", pack.transform, new Vector3(2 * i - monsters.Length + 1, 0, 0)).transform;
        }
        return pack;
    }

    static GameObject Panel(string name, GameObject parent, float x0, float y0, float x1, float y1)
    {
        var g = new GameObject(name);
        var r = g.AddComponent<RectTransform>();
        // Anchors are fractions of the parent's rectangle; no pixel offsets are set, so the panel
        // spans exactly the anchored area.
        r.anchorMin = new Vector2(x0, y0);
        r.anchorMax = new Vector2(x1, y1);
        r.SetParent(parent == null ? null : parent.transform, false);
        return g;
    }

    static Text Label(string name, GameObject parent, float x0, float y0, float x1, float y1, string text)
    {
        var t = Panel(name, parent, x0, y0, x1, y1).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Button ButtonAt(string name, GameObject parent, float x0, float y0, float x1, float y1)
    {
        GameObject g = Panel(name, parent, x0, y0, x1, y1);
        g.AddComponent<Image>();
        return g.AddComponent<Button>();
    }

    // An item window prefab with its Discard button.
    static GameObject Window<T>(string name) where T : ItemWindow, new()
    {
        // Window prefabs hang under the inactive holder and are stored as NAME + "Window"; the
        // Discard button fills the right part, and its script points back at the window.
        GameObject w = Panel(name + "Window", holder.gameObject, 0, 0, 0.3f, 0.2f);
        prefabs[w.name] = w;
        w.AddComponent<Image>();
        w.AddComponent<T>();
        Button discard = ButtonAt("Discard", w, 0.55f, 0.1f, 0.95f, 0.6f);
        var script = discard.gameObject.AddComponent<DiscardButton>();
        script.window = w;
        discard.onClick.AddListener(script.OnClick);
        return w;
    }

    static GameObject Power<T>(string name) where T : MonoBehaviour, new()
    {
        GameObject w = Window<ItemWindow>(name);
        Button button = ButtonAt(name, w, 0.05f, 0.1f, 0.45f, 0.6f);
        var script = button.gameObject.AddComponent<T>();
        // Reflection requires T to have public fields window and activationAudio and a public
        // parameterless OnClick; GetField returns null for a missing field, so SetValue then
        // throws NullReferenceException, and CreateDelegate throws for a missing method.
        typeof(T).GetField("window").SetValue(script, w);
        typeof(T).GetField("activationAudio").SetValue(script, Clip(name + "Sound", 0.5f));
        button.onClick.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), script, "OnClick"));
        return w;
    }

    static GameObject Armory(Weapon weapon)
    {
        GameObject w = Window<ItemWindow>(weapon.gameObject.name);
        Button button = ButtonAt(weapon.gameObject.name, w, 0.05f, 0.1f, 0.45f, 0.6f);
        var script = button.gameObject.AddComponent<WeaponButton>();
        script.window = w;
        button.onClick.AddListener<GameObject>(script.OnClick, weapon.gameObject);
        return w;
    }

    static GameObject Item(GameObject window)
    {
        // The pickup is named from its window, so "GoldWindow" becomes "GoldItem"; it is a 0.7
        // trigger on the item layer whose Item points at that window prefab.
        string name = window.name.Replace("Window", "Item");
        GameObject g = Prefab(name, ItemLayer);
        Collide<SphereCollider>(g).radius = 0.7f;
        g.AddComponent<Item>().itemWindow = window;
        Look(Make(name + "Graphics", g.transform, Vector3.zero));
        return g;
    }
}
