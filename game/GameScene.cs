/*
 * Builds the whole game in code under two roots created inactive: Scene, which Build activates
 * once all wiring is done, and Prefabs, which stays inactive. Create makes the ground and camera,
 * then runs CreateUI and CreatePlayer, then adds the pools, enemy originals, spawn points, waves,
 * story points and the game manager's data. CreateUI must run first, because CreatePlayer writes
 * the gun sound into UI, and Pickup must exist before WaveManager and GameManager receive it. Add
 * and StandIn.Set fill component fields by names written as strings, so those strings must match
 * the scripts' field names. The public fields let Program reach the inputs, buttons and texts.
 */
using System.Collections.Generic;
using System.Linq;
using Bubbles.Controller;
using Pathfinding;
using StarterAssets;
using TelviLin;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Does what the Unity editor's scene does: creates the game's objects, wires their serialized
/// fields with plain values and blank art, and activates them. Prefabs stay under an inactive
/// parent.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Layer of the ground object, also used for the player's aim mask, where 1 &lt;&lt; 8 gives
    /// 256, a mask that holds only this layer.
    /// </summary>
    public const int GroundLayer = 8;

    public Player Player;
    public StarterAssetsInputs Inputs;
    public UI_Manager UI;
    public PickupableObject Pickup;
    public GameObject MainMenu, Help, Credits, Pause, PauseButton, Selection, MusicOn, MusicOff, SoundOn, SoundOff;
    public AudioSource Music, Sound, Gun;
    public TMP_Text GunName, GunLevel, WaveTitle;
    public TMP_Text[] Titles;
    public GameObject[] HealthBubbles;
    public Transform[] SpawnPoints;
    public GameObject Landmine, RingOfBubbles, BubbleRegen, SelfClean;

    /// <summary>
    /// Objects under _scene all become active together in Build, and objects under _prefabs stay
    /// inactive.
    /// </summary>
    private Transform _scene, _prefabs;

    /// <summary>
    /// Builds and activates the scene, then runs its first frame; the game waits at the main menu.
    /// </summary>
    public static GameScene Build()
    {
        var scene = new GameScene();
        scene.Create();
        // Until this line every object under the root had activeInHierarchy false, so AddComponent
        // enabled no behaviour while its fields were being set; now the whole tree turns active at
        // once.
        scene._scene.gameObject.SetActive(true);
        // A single step of a thirtieth of a second, the same step that the wait command uses.
        StandIn.Frame(1 / 30f);
        return scene;
    }

    private void Create()
    {
        _scene = Make("Scene", null, active: false).transform;
        _prefabs = Make("Prefabs", null, active: false).transform;

        // The box is 1 unit thick and centred at y -0.5, which puts the ground's top face at y 0;
        // it spans 100 by 100 units.
        var ground = Make("Ground", _scene, 0, -0.5f, 0);
        ground.layer = GroundLayer;
        ground.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
        Make("Main Camera", _scene, 0, 30, 13).AddComponent<Camera>();

        CreateUI();
        CreatePlayer();

        // The bullet original is a 0.5-unit trigger box carrying BulletProjectile; the bullet pool
        // receives it as _prefab, with 40 as _amountToPool.
        var bullet = Make("Bubble", _prefabs);
        Box(bullet, 0.5f, 0.5f, 0.5f, true);
        Add<ObjectPoolingBullets>(Make("Bullet Pool", _scene), ("_prefab", bullet.AddComponent<BulletProjectile>()), ("_amountToPool", 40));
        Make("Enemy Pool", _scene).AddComponent<ObjectPoolingEnemies>();
        // Each enemy type maps to its own original, built by EnemyPrefab.
        Make("Enemy Prefabs", _scene).AddComponent<EnemyPrefabManager>().enemyPrefabs = new List<EnemyPrefabManager.EnemyPrefabEntry>
        {
            new EnemyPrefabManager.EnemyPrefabEntry { enemyType = EnemyType.KnifeDasher, prefab = EnemyPrefab("Knife Dasher", EnemyType.KnifeDasher) },
            new EnemyPrefabManager.EnemyPrefabEntry { enemyType = EnemyType.BatSwinger, prefab = EnemyPrefab("Bat Swinger", EnemyType.BatSwinger) },
        };

        // Three spawn points at y 1, at (10, 13), (-10, 13) and (0, 25) in x and z, named Spawn
        // Point 1 to 3 from the index; SpawnManager receives the same array.
        SpawnPoints = new[] { (10f, 13f), (-10f, 13f), (0f, 25f) }.Select((p, i) => Make($"Spawn Point {i + 1}", _scene, p.Item1, 1, p.Item2).AddComponent<Spawnpoint>().transform).ToArray();
        Add<SpawnManager>(Make("Spawn Manager", _scene), ("spawnPoints", SpawnPoints));
        // Waves 1 to 3 have count + 1 enemies, so 2, 3 and 4, with at most 2 at a time, 60 seconds
        // each, and both enemy types combined as flags.
        var waves = Enumerable.Range(1, 3).Select(count =>
        {
            var wave = ScriptableObject.CreateInstance<Wave>();
            wave.WaveCount = count;
            wave.EnemiesCount = count + 1;
            wave.AllowedEnemyTypes = EnemyType.KnifeDasher | EnemyType.BatSwinger;
            wave.WaveTimeInSeconds = 60;
            wave.EnemiesAtATime = 2;
            return wave;
        }).ToList();
        // WaveManager receives the wave title text and the pickup, and both come from CreateUI,
        // which has already run.
        Add<WaveManager>(Make("Wave Manager", _scene), ("_waveTitle", WaveTitle), ("_wavePickupReference", Pickup), ("_waves", waves));

        // StoryManager's _storypoints is set to an empty array; the story points made below are
        // not placed in it here.
        StandIn.Set(Make("Story", _scene).AddComponent<StoryManager>(), "_storypoints", new StoryPoint[0]);
        for (int i = 1; i <= 3; i++)
        {
            // Story points sit at z 10 - 4i, so at 6, 2 and -2, and each is a 4 by 2 by 1 trigger;
            // only the second gets StoryPointChild instead of StoryPoint.
            var point = Make($"Story Point {i}", _scene, 0, 1, 10 - 4 * i);
            Box(point, 4, 2, 1, true);
            if (i == 2) point.AddComponent<StoryPointChild>();
            else point.AddComponent<StoryPoint>();
        }

        var gameManager = Make("GameManager", _scene);
        // PlayerStats sits on a child of the GameManager object.
        Make("PlayerStats", gameManager.transform).AddComponent<PlayerStats>();
        var game = Add<GameManager>(gameManager, ("pickupObject", Pickup.gameObject), ("UIManager", UI));
        // Four power-ups, each a PowerUpData holding a name, a description, an effect, and a blank
        // Sprite as its icon.
        game.powerUps = new[]
        {
            ("Swift Feet", "Move faster", PowerUpData.PowerUpEffect.IncreaseMovementSpeed),
            ("Big Bubbles", "Bigger bubbles", PowerUpData.PowerUpEffect.BiggerBubbles),
            ("Quick Trigger", "Shoot faster", PowerUpData.PowerUpEffect.IncreaseShootingSpeed),
            ("Piercing Bubbles", "Bubbles pass through one more enemy", PowerUpData.PowerUpEffect.PassThrough),
        }.Select(p =>
        {
            var powerUp = ScriptableObject.CreateInstance<PowerUpData>();
            (powerUp.name, powerUp.description, powerUp.effectType, powerUp.icon) = (p.Item1, p.Item2, p.Item3, new Sprite());
            return powerUp;
        }).ToList();
        // Each tuple holds a name and a reload time in seconds, and the description is built from
        // both, so the first one reads "Landmine every 3 s".
        game.abilities = new[] { ("Landmine", 3f), ("Ring of Bubbles", 4f), ("Bubble Regen", 2f), ("Self Clean", 5f) }.Select(a =>
        {
            var ability = ScriptableObject.CreateInstance<AbilityData>();
            (ability.name, ability.description, ability.reloadTime, ability.icon) = (a.Item1, $"{a.Item1} every {a.Item2} s", a.Item2, new Sprite());
            return ability;
        }).ToList();
        // The tuples hold name, damage per bullet, bullets per fire and reload time; every weapon
        // starts at level 1, and Bubble Burst's description reads "3 bubbles of 8".
        game.weaponsList = new[] { ("Bubble Gun", 10, 1, 0.5f), ("Bubble Burst", 8, 3, 0.8f), ("AutoBubbler", 5, 5, 0.6f), ("Bubble Shotgun", 6, 4, 1f), ("Bubble Sniper", 30, 1, 1.5f) }
            .Select(w => new WeaponStats { weaponName = w.Item1, description = $"{w.Item3} bubbles of {w.Item2}", icon = new Sprite(), level = 1, damagePerBullet = w.Item2, bulletsPerFire = w.Item3, reloadTime = w.Item4 })
            .ToList();
    }

    private void CreateUI()
    {
        // Every UI object hangs off this canvas, which later receives UI_Manager.
        var canvas = Make("Canvas", _scene);
        canvas.AddComponent<Canvas>();
        var root = canvas.transform;
        MainMenu = Make("Main Menu", root);
        var hud = Make("HUD", root);
        // Main Menu, HUD, Music On and Sound On start shown; Help, Credits, Pause, the pause
        // button and both Off images start hidden.
        Help = Make("Help", root, active: false);
        Credits = Make("Credits", root, active: false);
        Pause = Make("Pause", root, active: false);
        PauseButton = Make("Pause Button", root, active: false);
        MusicOn = Make("Music On", root);
        MusicOff = Make("Music Off", root, active: false);
        SoundOn = Make("Sound On", root);
        SoundOff = Make("Sound Off", root, active: false);
        Music = Make("Music", root).AddComponent<AudioSource>();
        // Music plays at a fifth of full volume.
        Music.volume = 0.2f;
        Sound = Make("Sound", root).AddComponent<AudioSource>();

        var health = Make("Health", hud.transform);
        HealthBubbles = Enumerable.Range(1, 10).Select(i => Make($"Health Bubble {i}", health.transform)).ToArray();
        // Field names come from the index padded to two digits: index 0 gives healthBubble01 and
        // index 9 gives healthBubble10.
        Add<Health_UI>(health, HealthBubbles.Select((b, i) => ($"healthBubble{i + 1:00}", (object)b)).ToArray());
        var gunImage = Make("Gun Image", hud.transform);
        gunImage.AddComponent<Image>();
        GunName = Text("Gun Name", hud.transform);
        GunLevel = Text("Gun Level", hud.transform);
        WaveTitle = Text("Wave Title", hud.transform);

        // The selection panel starts hidden; it becomes one of PickupableObject's fields along
        // with the HUD's gun image and gun texts, and the two texts are passed as their
        // GameObjects.
        Selection = Make("Selection", root, active: false);
        Titles = new TMP_Text[3];
        var fields = new List<(string, object)> { ("selectionPanel", Selection), ("currentGunImage", gunImage), ("currentGunText", GunName.gameObject), ("currentGunLVLText", GunLevel.gameObject) };
        // Three choice slots, each made of an image, a title and a text, wired as image0i, title0i
        // and text0i for i from 1 to 3; only the titles are kept, in Titles.
        for (int i = 1; i <= 3; i++)
        {
            var image = Make($"Image {i}", Selection.transform);
            image.AddComponent<Image>();
            Titles[i - 1] = Text($"Title {i}", Selection.transform);
            fields.AddRange(new (string, object)[] { ($"title0{i}", Titles[i - 1]), ($"text0{i}", Text($"Text {i}", Selection.transform)), ($"image0{i}", image) });
        }
        // The pickup is an inactive 1.5 by 2 by 1.5 trigger placed directly under the scene root,
        // not under the canvas.
        var pickup = Make("Pickup", _scene, active: false);
        Box(pickup, 1.5f, 2, 1.5f, true);
        Pickup = Add<PickupableObject>(pickup, fields.ToArray());

        // UI_Manager receives every panel, the on and off images, and both audio sources.
        UI = Add<UI_Manager>(canvas, ("UICanvas", canvas.GetComponent<Canvas>()), ("mainMenuPanel", MainMenu), ("runningUIPanel", hud), ("helpPanel", Help),
            ("creditsPanel", Credits), ("pausePanel", Pause), ("pauseButton", PauseButton), ("musicOnImage", MusicOn), ("musicOffImage", MusicOff),
            ("soundOnImage", SoundOn), ("soundOffImage", SoundOff), ("musicSource", Music), ("soundSource", Sound));
    }

    private void CreatePlayer()
    {
        // The solid box is 3 units high and centred at y 1.55, so its bottom sits at 0.05, just
        // above the ground's top at 0; the player starts at z 13, the same z as the camera.
        var player = Make("Player", _scene, 0, 1.55f, 13);
        Box(player, 1, 3, 1, false);
        player.AddComponent<CharacterHealth>();
        Player = player.AddComponent<Player>();
        Inputs = player.AddComponent<StarterAssetsInputs>();
        player.AddComponent<ThirdPersonController>();
        player.AddComponent<Animator>();
        player.AddComponent<StoryPointInteractor>();
        Gun = player.AddComponent<AudioSource>();
        // This writes into UI, which CreateUI has already made, so the UI manager and
        // ShootController share the same gun audio source.
        StandIn.Set(UI, "gunSoundSource", Gun);
        // Aiming can hit only the ground layer, and bullets start from the player's own transform.
        Add<ShootController>(player, ("aimColliderMask", (LayerMask)(1 << GroundLayer)), ("spawnBulletPosition", player.transform), ("audioSource", Gun));

        // The ability originals live under Prefabs; only Landmine has a collider, a 1-unit
        // trigger, and only Landmine has its own OnExplode event.
        Landmine = Make("Landmine", _prefabs);
        Box(Landmine, 1, 1, 1, true);
        Landmine.AddComponent<LandmineAction>().OnExplode = new UnityEvent();
        RingOfBubbles = Make("Ring of Bubbles", _prefabs);
        RingOfBubbles.AddComponent<RingBubblesAction>();
        BubbleRegen = Make("Bubble Regen", _prefabs);
        BubbleRegen.AddComponent<BubbleRegenAction>();
        SelfClean = Make("Self Clean", _prefabs);
        SelfClean.AddComponent<SelfCleanAction>();
        // Each action's OnExecute gets a new empty event, found through the AbilityAction
        // component on each object.
        foreach (var action in new[] { Landmine, RingOfBubbles, BubbleRegen, SelfClean }) action.GetComponent<AbilityAction>().OnExecute = new UnityEvent();
        Add<PlayerAbilityController>(player, ("_landmine", Landmine), ("_ringOfBubbles", RingOfBubbles), ("_bubbleRegen", BubbleRegen), ("_selfClean", SelfClean));
    }

    private GameObject EnemyPrefab(string name, EnemyType type)
    {
        var enemy = Make(name, _prefabs);
        Box(enemy, 1.5f, 2, 1.5f, true);
        var animator = enemy.AddComponent<Animator>();
        // The spawn clip's event ends the enemy's rise.
        animator.AddEvent(nameof(EnemyAnimationHandler.EnemySpawningDone), 1f);
        enemy.AddComponent<EnemyAnimationHandler>();
        var path = enemy.AddComponent<AIPath>();
        // AIPath moves at 2 units per second and stops 1 unit short of its target; DoDamage's
        // damage is 10 and CharacterHealth's _maxHealth is 20.
        path.maxSpeed = 2;
        path.endReachedDistance = 1;
        enemy.AddComponent<DoDamage>().damage = 10;
        // The arguments are evaluated before Add<Enemy> runs, so CharacterHealth and
        // AIDestinationSetter are added ahead of Enemy; Enemy then receives them as fields along
        // with the AIPath, the Animator and the type.
        Add<Enemy>(enemy, ("_aiPath", path), ("_animator", animator), ("_characterHealth", Add<CharacterHealth>(enemy, ("_maxHealth", 20f))),
            ("_destinationSetter", enemy.AddComponent<AIDestinationSetter>()), ("_enemyType", type));
        return enemy;
    }

    /// <summary>
    /// Sets the position before parenting and the active state last; a null parent makes the object
    /// a root.
    /// </summary>
    private static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, z);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    private static void Box(GameObject go, float x, float y, float z, bool trigger)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = trigger;
    }

    private static TMP_Text Text(string name, Transform parent) => Make(name, parent).AddComponent<TextMeshProUGUI>();

    /// <summary>
    /// Each field is set right after AddComponent; every object here sits under an inactive root,
    /// so no behaviour has been enabled before its fields are filled.
    /// </summary>
    private static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        var component = go.AddComponent<T>();
        foreach (var (field, value) in fields) StandIn.Set(component, field, value);
        return component;
    }
}
