using System;
using System.IO;
using System.Linq;
using Bubbles.Controller;
using TelviLin;
using UnityEngine;
using Xunit;

// One test a job, through the scene that the start builds, driven as the commands drive it.
public class GameTests
{
    private readonly GameScene _scene;
    private readonly StringWriter _log = new StringWriter();

    /// <summary>
    /// StandIn.Reset runs before Build so each test gets its own scene. The console is redirected
    /// before Build, so text written while building also lands in _log.
    /// </summary>
    public GameTests()
    {
        StandIn.Reset();
        Console.SetOut(_log);
        _scene = GameScene.Build();
    }

    private void Click(string button) => _scene.UI.OnButtonClick(button);

    private static void Wait(float seconds)
    {
        // Steps whole 1/30 s frames, rounded: 0.1 s is 3 frames, 0.2 s is 6, and 2.1 s is 63.
        for (int frame = 0; frame < Math.Round(seconds * 30); frame++) StandIn.Frame(1 / 30f);
    }

    private static Enemy[] Enemies() => UnityEngine.Object.FindObjectsByType<Enemy>(FindObjectsSortMode.None);

    private static BulletProjectile[] Bullets() => UnityEngine.Object.FindObjectsByType<BulletProjectile>(FindObjectsSortMode.None);

    private float PlayerHealth => _scene.Player.GetComponent<CharacterHealth>().GetRemainingHealth();

    /// <summary>
    /// Horizontal distance with height ignored: (3, 5, 4) to the origin gives 5.
    /// </summary>
    private static float Flat(Vector3 a, Vector3 b) => Vector3.Distance(new Vector3(a.x, 0, a.z), new Vector3(b.x, 0, b.z));

    // Kills each enemy of the current wave once it has risen, as bullets do, until the wave moves on.
    private void ClearWave()
    {
        string wave = _scene.WaveTitle.text;
        // Gives up after 60 rounds of 0.5 s, which is 30 s. Enemies still rising are not hit until
        // a later round.
        for (int i = 0; i < 60 && _scene.WaveTitle.text == wave; i++)
        {
            Wait(0.5f);
            foreach (var enemy in Enemies().Where(e => e.GetComponent<Animator>().GetBool("isDoneSpawning"))) enemy.TakeDamage(100);
        }
    }

    private void WalkToPickup()
    {
        // Gives up after 300 frames, which is 10 s. It stops as soon as the selection panel shows.
        for (int i = 0; i < 300 && !_scene.Selection.activeSelf; i++)
        {
            Vector3 to = _scene.Pickup.transform.position - _scene.Player.transform.position;
            // Divides by the horizontal length, so the move input is a unit vector on x and z.
            float length = Flat(to, Vector3.zero);
            _scene.Inputs.move = new Vector2(to.x / length, to.z / length);
            StandIn.Frame(1 / 30f);
        }
        // Clears the input so the player stops once the panel is open.
        _scene.Inputs.move = new Vector2(0, 0);
    }

    [Fact]
    public void PlayStartsTheGameWithTheFirstWeapon()
    {
        Click("play");
        Wait(0.1f);

        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Bubble Gun", GameManager.Instance.GetPlayerStats().GetWeaponName());
        Assert.Equal("Bubble Gun", _scene.GunName.text);
        Assert.Equal("Level: 1", _scene.GunLevel.text);
        Assert.False(_scene.MainMenu.activeSelf);
    }

    [Fact]
    public void HelpCreditsAndBackToMenu()
    {
        Click("help");
        Assert.True(_scene.Help.activeSelf);
        // Help is a toggle, so a second click hides it.
        Click("help");
        Assert.False(_scene.Help.activeSelf);

        Click("play");
        Click("pause game");
        Click("credits");
        Assert.False(_scene.MainMenu.activeSelf);
        Assert.True(_scene.Credits.activeSelf);
        Click("back to menu");
        Assert.False(_scene.Credits.activeSelf);
        Assert.False(_scene.Pause.activeSelf);
        // Going back to the menu from pause leaves time frozen.
        Assert.Equal(0, Time.timeScale);
        Assert.True(_scene.MainMenu.activeSelf);
    }

    [Fact]
    public void ToggleMusicAndSoundFlipIconsAndVolumes()
    {
        Click("toggle music");
        Assert.Equal((false, true, 0f), (_scene.MusicOn.activeSelf, _scene.MusicOff.activeSelf, _scene.Music.volume));
        Click("toggle music");
        // Music volume is 0 when off and 0.2 when on.
        Assert.Equal((true, false, 0.2f), (_scene.MusicOn.activeSelf, _scene.MusicOff.activeSelf, _scene.Music.volume));
        Click("toggle sound");
        // The sound toggle silences both the sound and the gun sources.
        Assert.Equal((false, true, 0f, 0f), (_scene.SoundOn.activeSelf, _scene.SoundOff.activeSelf, _scene.Sound.volume, _scene.Gun.volume));
    }

    [Fact]
    public void PauseFreezesTimeAndResumes()
    {
        Click("play");
        Click("pause game");
        Assert.True(_scene.Pause.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Click("pause game");
        Assert.False(_scene.Pause.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ExitQuits()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Click("exit");
        Assert.True(quit);
    }

    [Fact]
    public void PlayerMovesAtItsStatsSpeed()
    {
        Click("play");
        _scene.Inputs.move = new Vector2(1, 0);
        Wait(1);

        // One second at input (1, 0) moves the player along world x by its speed per second. The 1
        // is decimal places. Input y maps to z, which stays at 13.
        Assert.Equal(GameManager.Instance.GetPlayerStats().GetCurrentPlayerMovementSpeed(), _scene.Player.transform.position.x, 1);
        Assert.Equal(13, _scene.Player.transform.position.z, 3);
    }

    [Fact]
    public void ShootingSendsBulletsTowardTheAimedPointOnceTheReloadIsOver()
    {
        Click("play");
        // Off the ground, the player keeps its facing and shoots along it.
        Input.mousePosition = new Vector3(200, 13, 0);
        _scene.Inputs.shoot = true;
        Wait(0.2f);
        var first = Assert.Single(Bullets());
        Assert.Equal(1, first.transform.forward.z, 3);
        Assert.Equal(1, _scene.Player.transform.forward.z, 3);

        // A press within the gun's 0.5 s reload fires when the reload is over.
        Input.mousePosition = new Vector3(10, 13, 0);
        _scene.Inputs.shoot = true;
        Wait(0.2f);
        // At 0.4 s after the first shot the reload is not over, so only the first bullet exists.
        Assert.Single(Bullets());
        Wait(0.4f);
        // The first bullet is still alive, so exactly one other bullet must exist.
        var bullet = Assert.Single(Bullets(), b => b != first);
        Assert.True(bullet.transform.position.x > 0.5f);
        Assert.Equal(13, bullet.transform.position.z, 3);
        Assert.Equal(1, _scene.Player.transform.forward.x, 3);

        GameManager.Instance.GetPlayerStats().NewWeapon("Bubble Shotgun", "", null, 6, 1, 1, 4);
        // Waits out the old gun's reload before pressing, so one frame of shooting must give six
        // live bullets.
        Wait(0.5f);
        _scene.Inputs.shoot = true;
        StandIn.Frame(1 / 30f);
        Assert.Equal(6, Bullets().Length);
    }

    [Fact]
    public void WavesSpawnChaseAndMoveOn()
    {
        Click("play");
        Wait(0.1f);
        var enemies = Enemies();
        // The first wave has two enemies. Each starts under a spawn point and below its height.
        Assert.Equal(2, enemies.Length);
        Assert.All(enemies, e => Assert.Contains(_scene.SpawnPoints, p => Flat(p.position, e.transform.position) < 0.01f && e.transform.position.y < p.position.y));

        Wait(1.5f);
        // After 1.5 s both have risen to y = 1 and closed to within 9.5 of the player.
        Assert.All(enemies, e => Assert.True(e.transform.position.y == 1 && Flat(e.transform.position, _scene.Player.transform.position) < 9.5f));

        // 20 damage is enough to kill each first-wave enemy.
        foreach (var enemy in enemies) enemy.TakeDamage(20);
        Assert.Equal(2, WaveManager.Instance.Wave.WaveCount);
        Assert.True(_scene.Pickup.gameObject.activeSelf);
        // The pickup appears one unit above the last enemy killed, which is enemies[1].
        Assert.Equal(enemies[1].transform.position + Vector3.up, _scene.Pickup.transform.position);

        // Wave 2 moves on with no kills after 61 s.
        Wait(61);
        Assert.Equal(3, WaveManager.Instance.Wave.WaveCount);
        Assert.Equal("Wave 3", _scene.WaveTitle.text);
    }

    // A batch with more slots than free spawn points leaves spawns waiting for a point.
    private static void SpawnCrowd(int enemies, int atATime)
    {
        var crowd = ScriptableObject.CreateInstance<Wave>();
        (crowd.EnemiesCount, crowd.AllowedEnemyTypes, crowd.EnemiesAtATime) = (enemies, EnemyType.KnifeDasher, atATime);
        WaveManager.Instance.SpawnEnemies(crowd);
    }

    [Fact]
    public void SpawnerPlacesEachWaitingEnemyOnceAndFreesItsPoints()
    {
        Click("play");
        SpawnCrowd(4, 5);
        Wait(8);

        // The crowd of 4 plus the first wave's 2 gives 6.
        Assert.Equal(6, Enemies().Length);
        // After 8 s no spawn point is still marked as spawning.
        Assert.All(_scene.SpawnPoints, p => Assert.False(p.GetComponent<Spawnpoint>().IsSpawning));
        // The second Revert finds no wave left to deactivate.
        SpawnManager.Instance.Revert();
        SpawnManager.Instance.Revert();
        // One Revert removes the crowd and leaves the first wave's 2 enemies.
        Assert.Equal(2, Enemies().Length);
        Assert.DoesNotContain("Exception", _log.ToString());
    }

    [Fact]
    public void EnemyThatReachesThePlayerDamagesIt()
    {
        Click("play");
        Wait(7);

        // After 7 s idle the first wave has reached the player. Health 80 shows as 8 lit bubbles.
        Assert.Equal(80, PlayerHealth);
        Assert.Equal(8, _scene.HealthBubbles.Count(b => b.activeSelf));
    }

    [Fact]
    public void DeathEndsTheGame()
    {
        Click("play");
        ClearWave();
        // Spawns still waiting for a point when the player dies do not come back in the replay.
        SpawnCrowd(12, 12);
        Wait(3.6f);
        _scene.Player.GetComponent<CharacterHealth>().TakeDamage(100);

        Assert.True(_scene.MainMenu.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // Death resets the wave to 1 and restores health to 100.
        Assert.Equal(1, WaveManager.Instance.Wave.WaveCount);
        Assert.Equal(100, PlayerHealth);

        Click("play");
        Wait(3.6f);
        // In the replay only the first wave's 2 enemies appear.
        Assert.Equal(2, Enemies().Length);
    }

    [Fact]
    public void PickupOffersThreeChoices()
    {
        Click("play");
        var stats = GameManager.Instance.GetPlayerStats();
        // Leaves only movement-speed power-ups, so choice 1 always gives speed 5.
        GameManager.Instance.powerUps.RemoveAll(p => p.effectType != PowerUpData.PowerUpEffect.IncreaseMovementSpeed);
        // Each round clears a wave to drop a pickup and walks into it. Time stays frozen while the
        // three titles show.
        for (int choice = 1; choice <= 3; choice++)
        {
            ClearWave();
            WalkToPickup();
            Assert.Equal(0, Time.timeScale);
            Assert.All(_scene.Titles, t => Assert.False(string.IsNullOrEmpty(t.text)));
            string offered = _scene.Titles[choice - 1].text;

            _scene.Pickup.OnSelection(choice);
            Assert.Equal(1, Time.timeScale);
            Assert.False(_scene.Pickup.gameObject.activeSelf);
            Assert.False(_scene.Selection.activeSelf);
            if (choice == 1) Assert.Equal(5, stats.GetCurrentPlayerMovementSpeed());
            if (choice == 2) Assert.Equal(offered, PlayerAbilityController.Instance.Ability.GetName());
            if (choice == 3) Assert.Equal((offered, "Level: 2"), (_scene.GunName.text, _scene.GunLevel.text));
        }
    }

    [Fact]
    public void AbilitiesFireOnTheirTimer()
    {
        Click("play");
        // Single throws if the name is missing or listed twice.
        AbilityData Ability(string name) => GameManager.Instance.abilities.Single(a => a.GetName() == name);

        PlayerAbilityController.Instance.SetAbility(Ability("Bubble Regen"));
        Wait(2.1f);
        // 2.1 s of regen takes health from 100 to 101.
        Assert.Equal(101, PlayerHealth);

        PlayerAbilityController.Instance.SetAbility(Ability("Ring of Bubbles"));
        // Waits up to 150 frames (5 s) for the ring to appear.
        for (int i = 0; i < 150 && Bullets().Length == 0; i++) StandIn.Frame(1 / 30f);
        Assert.Equal(8, Bullets().Length);
        // Eight bullets sit 2 units from the player horizontally, compared to 0 decimal places.
        Assert.All(Bullets(), b => Assert.Equal(2, Flat(b.transform.position, _scene.Player.transform.position), 0));

        int cleaned = 0;
        _scene.SelfClean.GetComponent<AbilityAction>().OnExecute.AddListener(() => cleaned++);
        PlayerAbilityController.Instance.SetAbility(Ability("Self Clean"));
        Wait(5.1f);
        Assert.True(cleaned > 0);

        PlayerAbilityController.Instance.SetAbility(Ability("Landmine"));
        Wait(3.1f);
        Assert.Contains("Landmine exploded!", _log.ToString());
        // The blast killed the first wave's enemies.
        Assert.Equal(2, WaveManager.Instance.Wave.WaveCount);
    }

    [Fact]
    public void WalkingThroughTheStoryPointsEndsTheStory()
    {
        Click("play");
        _scene.Inputs.move = new Vector2(0, -1);
        Wait(5);

        Assert.Equal(3, StoryManager.Instance.CurrentStoryPoint);
        Assert.Contains("The story has ended", _log.ToString());
    }
}
