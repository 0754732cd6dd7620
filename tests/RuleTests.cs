/*
 * Covers rules other systems depend on: which enemy types a wave may spawn, how the prefab lookup
 * treats duplicate and missing types, how the wave index behaves past its last wave, and how
 * weapon level scales bullet damage. Each test starts from StandIn.Reset, and only those that need
 * the scene build it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules that the game's jobs rest on.
public class RuleTests
{
    public RuleTests() => StandIn.Reset();

    [Fact]
    public void WavePicksOnlyTypesInItsMask()
    {
        GameScene.Build();
        var wave = ScriptableObject.CreateInstance<Wave>();
        wave.AllowedEnemyTypes = EnemyType.KnifeDasher | EnemyType.BatSwinger;
        wave.EnemiesCount = 40;

        // Sorting by enum value makes the check ignore spawn order. The expected array assumes
        // KnifeDasher's value is below BatSwinger's.
        var types = wave.GetWaveEnemies().Select(e => e.Type).Distinct().OrderBy(t => t);

        Assert.Equal(new[] { EnemyType.KnifeDasher, EnemyType.BatSwinger }, types);
    }

    [Fact]
    public void EnemyPrefabManagerKeepsTheFirstEntryAndGivesNullForAnUnmappedType()
    {
        var first = new GameObject("First");
        var manager = new GameObject("Manager");
        // The object stays inactive while the list is assigned, so Unity runs the manager's Awake
        // only at SetActive(true), after the entries exist.
        manager.SetActive(false);
        manager.AddComponent<EnemyPrefabManager>().enemyPrefabs = new List<EnemyPrefabManager.EnemyPrefabEntry>
        {
            new EnemyPrefabManager.EnemyPrefabEntry { enemyType = EnemyType.Junkie, prefab = first },
            new EnemyPrefabManager.EnemyPrefabEntry { enemyType = EnemyType.Junkie, prefab = new GameObject("Second") },
        };
        manager.SetActive(true);

        Assert.Same(first, EnemyPrefabManager.Instance.GetPrefabForType(EnemyType.Junkie));
        Assert.Null(EnemyPrefabManager.Instance.GetPrefabForType(EnemyType.Bulldozer));
    }

    [Fact]
    public void WaveManagerReusesTheLastWavePastTheEnd()
    {
        GameScene.Build();
        var counts = new List<int> { WaveManager.Instance.Wave.WaveCount };
        for (int i = 0; i < 4; i++)
        {
            WaveManager.Instance.Next();
            counts.Add(WaveManager.Instance.Wave.WaveCount);
        }

        // The built scene has three waves, and each Next past the third keeps wave 3.
        Assert.Equal(new[] { 1, 2, 3, 3, 3 }, counts);
    }

    [Fact]
    public void WeaponLevelMultipliesDamage()
    {
        var stats = new GameObject("Stats").AddComponent<PlayerStats>();
        stats.NewWeapon("Bubble Gun", "", null, 10, 1, 0.5f, 1);
        Assert.Equal(10, stats.GetCurrentBulletDamage());
        stats.NewWeapon("Bubble Gun", "", null, 10, 2, 0.5f, 1);
        // Level 2 with base 10 gives 20, so damage is base times level.
        Assert.Equal(20, stats.GetCurrentBulletDamage());
    }
}
