/*
 * Checks the bullet and enemy pools, and how bullets and landmines deal damage, against a scene
 * that GameScene.Build assembles fresh for each test after StandIn.Reset clears shared state.
 * Tests place enemies with MakeEnemy, which clones the prefab registered for a type. They advance
 * the world with StandIn.Frame and read health back from CharacterHealth.
 */
using System.Collections.Generic;
using Bubbles.Controller;
using UnityEngine;
using Xunit;

// The pools, the bullet and the landmine, on the pieces of the start's scene.
public class PoolTests
{
    private readonly GameScene _scene;

    public PoolTests()
    {
        // Reset runs before Build so the new scene does not meet state left behind by an earlier
        // test.
        StandIn.Reset();
        _scene = GameScene.Build();
    }

    /// <summary>
    /// Needs EnemyPrefabManager.Instance, so it works only after the scene is built. Pass active
    /// false to make an enemy the pool may hand out.
    /// </summary>
    private static Enemy MakeEnemy(EnemyType type, Vector3 position, bool active = true)
    {
        var enemy = Object.Instantiate(EnemyPrefabManager.Instance.GetPrefabForType(type), position, Quaternion.identity).GetComponent<Enemy>();
        enemy.gameObject.SetActive(active);
        return enemy;
    }

    [Fact]
    public void BulletPoolHandsOutOnlyInactiveBulletsThenNull()
    {
        var handedOut = new HashSet<GameObject>();
        // Each bullet is activated before the next call. A pool that ignored activeSelf would
        // return it again and the HashSet Add would fail. The loop ends at the first null.
        for (var bullet = ObjectPoolingBullets.Instance.GetPooledObject(); bullet != null; bullet = ObjectPoolingBullets.Instance.GetPooledObject())
        {
            Assert.False(bullet.activeSelf);
            Assert.True(handedOut.Add(bullet));
            bullet.SetActive(true);
        }
        // 40 is the number of bullets the built scene gives the pool.
        Assert.Equal(40, handedOut.Count);
    }

    [Fact]
    public void EnemyPoolGivesAnInactiveEnemyOfTheAskedTypeOnly()
    {
        var busy = MakeEnemy(EnemyType.KnifeDasher, Vector3.zero);
        var free = MakeEnemy(EnemyType.KnifeDasher, Vector3.zero, false);
        var other = MakeEnemy(EnemyType.BatSwinger, Vector3.zero, false);
        // busy is added first and is active, so the KnifeDasher lookup has to skip it to reach
        // free.
        foreach (var enemy in new[] { busy, other, free }) ObjectPoolingEnemies.Instance.AddToPool(enemy);

        Assert.Same(free, ObjectPoolingEnemies.Instance.GetPooledObject(EnemyType.KnifeDasher));
        Assert.Same(other, ObjectPoolingEnemies.Instance.GetPooledObject(EnemyType.BatSwinger));
        // No Bulldozer was added, so the lookup finds nothing and returns null.
        Assert.Null(ObjectPoolingEnemies.Instance.GetPooledObject(EnemyType.Bulldozer));
    }

    [Fact]
    public void BulletDamagesEnemiesAndStopsWhenItsPassThroughIsUsedUp()
    {
        Time.timeScale = 1;
        var playerStats = GameManager.Instance.GetPlayerStats();
        // Base damage 10 at level 1, so each hit removes 10 health.
        playerStats.NewWeapon("Bubble Gun", "", null, 10, 1, 0.5f, 1);
        var passThrough = ScriptableObject.CreateInstance<PowerUpData>();
        passThrough.effectType = PowerUpData.PowerUpEffect.PassThrough;
        playerStats.NewPowerUp(passThrough);
        // The three enemies sit at x 3, 6 and 9 on the line the bullet travels along +x from x 0.
        var enemies = new[] { MakeEnemy(EnemyType.KnifeDasher, new Vector3(3, 1, -30)), MakeEnemy(EnemyType.KnifeDasher, new Vector3(6, 1, -30)), MakeEnemy(EnemyType.KnifeDasher, new Vector3(9, 1, -30)) };
        float full = enemies[0].GetComponent<CharacterHealth>().GetRemainingHealth();
        var bullet = ObjectPoolingBullets.Instance.GetPooledObject();
        bullet.GetComponent<BulletProjectile>().Initialize(new Vector3(1, 0, 0));
        bullet.transform.position = new Vector3(0, 1, -30);
        bullet.SetActive(true);

        // Thirty frames of 1/30 s give the bullet one simulated second of travel.
        for (int frame = 0; frame < 30; frame++) StandIn.Frame(1 / 30f);

        // The first two enemies lose 10 each and the third keeps full health, so with PassThrough
        // the bullet goes through one enemy, hits a second, then stops and returns to the pool
        // inactive.
        Assert.Equal(new[] { full - 10, full - 10, full }, System.Array.ConvertAll(enemies, e => e.GetComponent<CharacterHealth>().GetRemainingHealth()));
        Assert.False(bullet.activeSelf);
    }

    [Fact]
    public void LandmineExplodesOnceAndDamagesEnemiesThroughChildColliders()
    {
        Time.timeScale = 1;
        var enemies = new[] { MakeEnemy(EnemyType.KnifeDasher, new Vector3(20, 1, -20)), MakeEnemy(EnemyType.KnifeDasher, new Vector3(21, 1, -20)) };
        var body = new GameObject("Body");
        body.transform.SetParent(enemies[1].transform);
        body.transform.position = enemies[1].transform.position;
        body.AddComponent<BoxCollider>().isTrigger = true;
        // Removing the root collider leaves only the child trigger, so the landmine can reach this
        // enemy only through a child collider.
        Object.Destroy(enemies[1].GetComponent<BoxCollider>());
        // StandIn.Set returns the component, so health holds both CharacterHealth objects at 200.
        // Ending at 150 means the blast deals 50 to each.
        var health = System.Array.ConvertAll(enemies, e => StandIn.Set(e.GetComponent<CharacterHealth>(), "_currentHealth", 200f));
        int explosions = 0;
        // The mine sits at x 20.5, halfway between the enemies at 20 and 21.
        Object.Instantiate(_scene.Landmine, new Vector3(20.5f, 1, -20), Quaternion.identity).GetComponent<LandmineAction>().OnExplode.AddListener(() => explosions++);

        StandIn.Frame(1 / 30f);

        // Both enemies are in range, yet the listener counts exactly one explosion.
        Assert.Equal(1, explosions);
        Assert.Equal(new[] { 150f, 150f }, System.Array.ConvertAll(health, h => h.GetRemainingHealth()));
    }
}
