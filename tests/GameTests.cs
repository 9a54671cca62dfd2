using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game played through the example's scenes, with the rules it rests on.
public class GameTests
{
    static int quits;

    static GameTests() { Application.quitting += () => quits++; }

    static void Run(params string[] commands) { commands.ToList().ForEach(c => Game.Command(c)); }
    static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }
    static int Count(string name) { return Engine.objects.Count(g => g.name == name && g.activeInHierarchy); }
    static string Text<T>() where T : Component { return Find<T>().GetComponent<Text>().text; }
    static int Shots() { return All<Projectile>().Length; }
    static T[] All<T>() where T : Object { return Object.FindObjectsOfType<T>(); }

    static Player Play()
    {
        Game.Load("main");
        Random.InitState(1);
        Find<MonsterSpawner>().maxValue = 0;
        Find<ItemSpawner>().maxItem = 0;
        Run("mouse 400 500", "wait 0.05");
        return Find<Player>();
    }

    // A monster facing the player, z ahead of it.
    static Monster Spawn(string name, float x, float z)
    {
        var rotation = Quaternion.LookRotation(new Vector3(-x, 0, -z), Vector3.up);
        return Object.Instantiate(Scenes.prefabs[name], new Vector3(x, 0, z), rotation).GetComponent<Monster>();
    }

    static GameObject Open(string window)
    {
        return Object.Instantiate(Scenes.prefabs[window], GameObject.FindGameObjectWithTag("WindowContainer").transform);
    }

    [Fact]
    public void MenuStartsTheGameAndExitQuits()
    {
        Game.Load("menu");
        int before = quits;
        Run("click Exit");
        Assert.Equal(before + 1, quits);
        Assert.Equal("bad command: wait\n", Game.Command("wait"));
        Run("click Start", "wait 0.05");
        Assert.NotNull(Find<Player>());
    }

    [Theory]
    [InlineData("click Tutorial")]
    [InlineData("hold Fire")]
    [InlineData("key Escape")]
    [InlineData("key Return")]
    public void TutorialHides(string command)
    {
        Play();
        GameObject tutorial = Find<Tutorial>().gameObject;
        Run(command, "wait 0.05");
        Assert.False(tutorial.activeSelf);
    }

    [Fact]
    public void PlayerWalksAndFacesThePointer()
    {
        Player player = Play();
        Animator animator = player.graphics.GetComponent<Animator>();
        Run("axis Horizontal 1", "mouse 700 300", "wait 1");
        Assert.InRange(player.transform.position.x, 4.8f, 5.2f);
        Assert.True(player.transform.forward.x > 0.99f);
        Assert.True(animator.GetBool("walking"));
        Run("axis Horizontal 0", "wait 0.1");
        Assert.False(animator.GetBool("walking"));
    }

    [Fact]
    public void CameraFollowsSmoothlyAndStaysWhenThePlayerIsGone()
    {
        Player player = Play();
        Transform rig = Find<CameraFollow>().transform;
        Run("axis Vertical 1", "wait 0.5");
        Assert.InRange(rig.position.z, 0.5f, player.transform.position.z - 0.5f);
        Object.Destroy(player.gameObject);
        Run("wait 0.05");
        Vector3 left = rig.position;
        Run("wait 1");
        Assert.Equal(left.z, rig.position.z);
    }

    [Fact]
    public void BillboardFacesTheCameraAndKillIsGone()
    {
        Play();
        Assert.True(Vector3.Dot(Find<Billboard>().transform.forward, -Camera.main.transform.forward) > 0.99f);
        Assert.Equal(0, Count("Kill"));
    }

    [Fact]
    public void AudioManagerRemovesTheSourceOnceItHasPlayed()
    {
        Play();
        AudioClip clip = AudioClip.Create("Test", 22050, 1, 44100, false);
        Find<AudioManager>().Play(clip, new Vector3(3, 0, 3), 2);
        AudioSource source = All<AudioSource>().Single(s => s.clip == clip);
        Assert.Equal(3, source.transform.position.x);
        Run("wait 0.2");
        Assert.True(source.isPlaying);
        Run("wait 0.1");
        Assert.True(source == null);
    }

    [Fact]
    public void GunFiresEveryAttackDelayButNotOverAButton()
    {
        Play();
        Run("hold Fire", "wait 0.3");
        Assert.Equal(1, Shots());
        Assert.Contains(All<AudioSource>(), s => s.clip?.name == "GunFire" && s.pitch >= 0.7f && s.pitch <= 1.3f);
        Run("wait 0.3");
        Assert.Equal(2, Shots());

        Play();
        Open("BootsWindow");
        Run("mouse 30 30", "hold Fire", "wait 1");
        Assert.Equal(0, Shots());
    }

    [Fact]
    public void ShotHurtsAndKnocksBackTheMonsterButSparesTheDeadAndItsOwnSide()
    {
        Play();
        Monster orc = Spawn("Orc", 0, 4);
        Run("hold Fire", "wait 0.4");
        Assert.Equal(20, orc.health);
        Assert.True(orc.IsStunned());
        Assert.Equal(1, Count("HitEffect"));
        Assert.Equal(0, Shots());

        Play();
        Find<GlobalManager>().Freeze(10);
        Spawn("Orc", 0, 4).health = 0;
        Monster guard = Spawn("Orc", 0, 1.5f);
        Object.Instantiate(Scenes.prefabs["Shot"], new Vector3(0, 1, 3), Quaternion.identity);
        Object.Instantiate(Scenes.prefabs["MonsterShot"], new Vector3(0, 1, 2), Quaternion.Euler(0, 180, 0));
        Run("wait 0.3");
        Assert.Equal(0.9f, Find<Player>().healthRatio, 3);
        Assert.Equal(30, guard.health);
        Assert.Equal(1, Shots());
        Object.Instantiate(Scenes.prefabs["Shot"], new Vector3(0, 10, 0), Quaternion.identity);
        Run("wait 4.9");
        Assert.Equal(1, Shots());
        Run("wait 0.2");
        Assert.Equal(0, Shots());
    }

    [Fact]
    public void ShotgunFiresEightShotsAndRunsOutBackToTheGun()
    {
        Player player = Play();
        player.SwitchWeapon(Scenes.prefabs["Shotgun"]);
        Run("hold Fire", "wait 0.62");
        Assert.Equal(8, Shots());
        Assert.Equal("Ammo: 4", Text<AmmoText>());
        Run("wait 2.5");
        Assert.Null(Find<Shotgun>());
        Assert.Equal("", Text<AmmoText>());
    }

    [Fact]
    public void BombHurtsEachMonsterInRangeOnceAndTheExplosionGoes()
    {
        Play();
        Find<GlobalManager>().Freeze(10);
        Monster near = Spawn("Beast", 1.5f, 6), far = Spawn("Beast", 6, 6);
        Find<Player>().SwitchWeapon(Scenes.prefabs["Bomb"]);
        Run("mouse 400 464", "hold Fire", "wait 1.1", "release Fire", "wait 0.6");
        Assert.Equal(10, near.health);
        Assert.Equal(60, far.health);
        Assert.Equal(1, Count("Explosion"));
        Run("wait 0.6");
        Assert.Equal(0, Count("Explosion"));
    }

    [Fact]
    public void LaserBurnsWhileFireIsHeld()
    {
        Player player = Play();
        Find<GlobalManager>().Freeze(10);
        Monster beast = Spawn("Beast", 0, 6);
        player.SwitchWeapon(Scenes.prefabs["Laser"]);
        Run("hold Fire", "wait 0.9");
        Laser laser = Find<Laser>();
        LineRenderer line = laser.muzzle.GetComponent<LineRenderer>();
        ParticleSystem particles = laser.muzzle.GetComponent<ParticleSystem>();
        AudioSource sound = laser.GetComponent<AudioSource>();
        Assert.InRange(beast.health, 22, 26);
        Assert.True(line.enabled && particles.isPlaying && sound.isPlaying);
        Assert.True(Count("HitEffect") > 0);
        Assert.InRange(player.ammo, 208, 212);
        Run("release Fire", "wait 0.05");
        Assert.False(line.enabled || particles.isPlaying || sound.isPlaying);
    }

    [Fact]
    public void MonstersCloseInAndAttack()
    {
        Player player = Play();
        Spawn("Orc", 0, 3);
        Run("wait 1.5");
        Assert.Equal(0.9f, player.healthRatio, 3);

        Play();
        Monster gremlin = Spawn("Gremlin", 0, 14);
        Run("wait 0.1");
        Assert.Equal(1, Count("MonsterShot"));
        Run("wait 2.5");
        Assert.InRange(gremlin.transform.position.z, 9.9f, 10.2f);

        Play();
        Monster caster = Spawn("Caster", 0, 16);
        Run("wait 0.1");
        Assert.Equal(7, Count("MonsterShot"));
        Run("wait 2");
        Assert.InRange(caster.transform.position.z, 13.9f, 14.1f);

        player = Play();
        Spawn("Beast", 0, 8);
        Run("wait 1.6");
        Assert.Equal(0.8f, player.healthRatio, 3);
    }

    [Fact]
    public void MonstersStopWhenFrozenSlideWhenStunnedAndDie()
    {
        Play();
        Monster orc = Spawn("Orc", 0, 5);
        Find<GlobalManager>().Freeze(1);
        Run("wait 0.9");
        Assert.Equal(5, orc.transform.position.z);
        orc.Knockback(new Vector3(0, 0, 5));
        Run("wait 0.1");
        Assert.InRange(orc.transform.position.z, 5.4f, 5.6f);
        orc.TakeDamage(100);
        Run("wait 0.05");
        Assert.True(orc == null);
        Assert.Equal(1, Count("DeathEffect"));
    }

    [Fact]
    public void PlayerHurtBlinksThenDiesIntoGameOverAndReload()
    {
        Player player = Play();
        Open("GoldWindow");
        player.TakeDamage(30);
        player.TakeDamage(30);
        Assert.Equal(0.7f, player.healthRatio, 3);
        Assert.True(player.GetComponent<AudioSource>().isPlaying);
        Run("wait 0.05");
        Assert.False(player.graphics.activeSelf);
        Run("wait 1");
        Assert.True(player.graphics.activeSelf);
        player.TakeDamage(100);
        Run("wait 0.05");
        Assert.True(player == null && Find<GoldWindow>() == null && Time.timeScale == 0);
        Assert.True(Find<GlobalManager>().gameOverText.activeSelf && Camera.main.GetComponent<AudioListener>().enabled);
        Assert.Equal(0, Find<HealthBar>().transform.localScale.x);
        int before = quits;
        Run("click Exit");
        Assert.Equal(before + 1, quits);
        Run("click Reload", "wait 0.05");
        Assert.True(Time.timeScale == 1 && Find<Player>() != null);
    }

    [Fact]
    public void SpawnerSendsPacksInTurnUnderTheValueCap()
    {
        Play();
        Find<GlobalManager>().Freeze(100);
        var spawner = Find<MonsterSpawner>();
        spawner.maxValue = 100;
        Run("wait 5");
        Monster[] first = All<Monster>();
        Assert.NotEmpty(first);
        Assert.All(first, m => Assert.True((m.transform.position - spawner.spawnPoints[0].position).magnitude < 3));
        spawner.maxValue = first.Sum(m => m.value);
        Run("wait 5");
        Assert.Equal(first.Length, All<Monster>().Length);
        spawner.maxValue = 100;
        Run("wait 5");
        Assert.Contains(All<Monster>(), m => (m.transform.position - spawner.spawnPoints[1].position).magnitude < 3);
    }

    [Fact]
    public void ItemSpawnerKeepsUnderMaxItemAndPickupPlaysItsSound()
    {
        Player player = Play();
        Find<ItemSpawner>().maxItem = 3;
        Run("wait 4");
        Assert.Single(All<Item>());
        Run("wait 12");
        Item[] items = All<Item>();
        Assert.Equal(3, items.Length);
        player.transform.position = items[0].transform.position;
        Run("wait 0.05");
        Assert.Equal(2, All<Item>().Length);
        Assert.True(Find<ItemSpawner>().GetComponent<AudioSource>().isPlaying);
        Run("wait 4");
        Assert.Equal(3, All<Item>().Length);
    }

    [Fact]
    public void ItemSpinsAndOnlyThePlayerPicksItUp()
    {
        Play();
        Find<GlobalManager>().Freeze(10);
        GameObject item = Object.Instantiate(Scenes.prefabs["BootsItem"], new Vector3(3, 0.5f, 0), Quaternion.identity);
        item.GetComponent<Item>().spawner = Find<ItemSpawner>();
        Spawn("Orc", 3, 0);
        Object.Instantiate(Scenes.prefabs["MonsterShot"], new Vector3(3, 0.5f, 0), Quaternion.identity);
        Run("wait 0.1");
        Assert.True(item != null && Quaternion.Angle(item.transform.GetChild(0).localRotation, Quaternion.identity) > 10);
        Run("axis Horizontal 1", "wait 0.5");
        Assert.True(item == null);
        var window = Find<ItemWindow>().GetComponent<RectTransform>();
        Assert.Equal("WindowContainer", window.parent.gameObject.name);
        Assert.True(window.anchorMin.x >= 0 && window.anchorMin.y >= 0 && window.anchorMax.x <= 1 && window.anchorMax.y <= 1);
    }

    [Fact]
    public void BootsMedikitAndShieldWindows()
    {
        Player player = Play();
        Open("BootsWindow");
        Run("click Boots");
        Assert.Contains(All<AudioSource>(), s => s.clip?.name == "BootsSound");
        Run("axis Horizontal 1", "wait 1");
        Assert.InRange(player.transform.position.x, 9.6f, 10.4f);
        Assert.Null(Find<ItemWindow>());

        player.TakeDamage(30);
        Open("MedikitWindow");
        Open("MedikitWindow");
        Run("click Medikit");
        Assert.Equal(0.9f, player.healthRatio, 3);
        Run("click Medikit");
        Assert.Equal(1, player.healthRatio, 3);

        Run("wait 1.1");
        Open("ShieldWindow");
        Run("click Shield", "wait 3.9");
        player.TakeDamage(10);
        Assert.Equal(1, player.healthRatio, 3);
        Run("wait 0.2");
        player.TakeDamage(10);
        Assert.Equal(0.9f, player.healthRatio, 3);
    }

    [Fact]
    public void FreezeStopsMonstersAndFlashesTheScreen()
    {
        Play();
        Monster orc = Spawn("Orc", 0, 5);
        Image screen = Find<FreezeScreen>().GetComponent<Image>();
        Open("FreezeWindow");
        Run("click Freeze", "wait 0.02");
        Assert.True(screen.enabled && screen.color.Equals(Find<FreezeScreen>().flashColor));
        Assert.Null(Find<ItemWindow>());
        Run("wait 1.9");
        Assert.True(screen.color.Equals(Find<FreezeScreen>().blueColor));
        Assert.Equal(5, orc.transform.position.z);
        Run("wait 0.2");
        Assert.False(screen.enabled);
        Assert.True(orc.transform.position.z < 5);
    }

    [Fact]
    public void WeaponWindowSwitchesAndDiscardClosesOnly()
    {
        Play();
        Open("ShotgunWindow");
        Run("click Shotgun", "wait 0.05");
        Assert.Single(All<Weapon>().OfType<Shotgun>());
        Assert.Equal(0, Count("GunGraphics"));
        Assert.Equal(1, Count("ShotgunGraphics"));
        Assert.Equal("Ammo: 5", Text<AmmoText>());
        Open("LaserWindow");
        Run("click Discard", "wait 0.05");
        Assert.Null(Find<ItemWindow>());
        Assert.NotNull(Find<Shotgun>());
    }

    [Fact]
    public void DepositScoresTwiceTheGoldLessOne()
    {
        Player player = Play();
        Open("GoldWindow");
        Open("GoldWindow");
        Open("BootsWindow");
        player.transform.position = new Vector3(-12, 0, -12);
        Run("wait 0.05");
        Assert.Equal(3, Find<GlobalManager>().score);
        Assert.Null(Find<GoldWindow>());
        Assert.NotNull(Find<ItemWindow>());
        Assert.True(Find<DepositZone>().GetComponent<AudioSource>().isPlaying);
        player.transform.position = Vector3.zero;
        Run("wait 0.05");
        player.transform.position = new Vector3(-12, 0, -12);
        Run("wait 0.05");
        Assert.Equal(3, Find<GlobalManager>().score);
    }

    [Fact]
    public void HudShowsScoreWithFadingPlusAndTheHealthBar()
    {
        Player player = Play();
        Find<GlobalManager>().score = 5;
        player.TakeDamage(25);
        Run("wait 0.02");
        Text plus = Find<ScoreText>().plusText;
        Assert.Equal("Score: 5", Text<ScoreText>());
        Assert.Equal("+5", plus.text);
        Assert.Equal(0.75f, Find<HealthBar>().transform.localScale.x);
        Run("wait 1");
        Assert.InRange(plus.color.a, 0.4f, 0.6f);
        Run("wait 1.1");
        Assert.True(plus.color.a <= 0);
    }

    [Fact]
    public void GizmosDrawSpawnPointsPacksAndTheItemBox()
    {
        Play();
        var output = new StringWriter();
        System.Console.SetOut(output);
        Run("gizmos");
        var kinds = output.ToString().Split('\n').GroupBy(l => string.Join(' ', l.Split(' ').Take(2)));
        Assert.Equal("sphere 4 ray 4 mesh 5 wire 1", string.Join(' ', kinds.Where(k => k.Key != "").Select(k => k.Key[6..] + " " + k.Count())));
    }
}
