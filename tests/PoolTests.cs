using Bubbles.Controller;
using Pathfinding;
using UnityEngine;
using Xunit;

public class PoolTests
{
    public PoolTests() => StandIn.Reset();

    private static Enemy MakeEnemy(EnemyType type, Vector3 position, bool active = true)
    {
        var go = new GameObject("Enemy");
        go.SetActive(false);
        go.transform.position = position;
        go.AddComponent<BoxCollider>().isTrigger = true;
        var enemy = go.AddComponent<Enemy>();
        StandIn.Set(enemy, "_enemyType", type);
        StandIn.Set(enemy, "_characterHealth", go.AddComponent<CharacterHealth>());
        StandIn.Set(enemy, "_animator", go.AddComponent<Animator>());
        StandIn.Set(enemy, "_aiPath", go.AddComponent<AIPath>());
        StandIn.Set(enemy, "_destinationSetter", go.AddComponent<AIDestinationSetter>());
        go.SetActive(active);
        return enemy;
    }

    [Fact]
    public void BulletPoolHandsOutOnlyInactiveBulletsThenNull()
    {
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var bullet = new GameObject("Bullet");
        bullet.transform.SetParent(prefabs.transform);
        var pool = new GameObject("Pool").AddComponent<ObjectPoolingBullets>();
        StandIn.Set(pool, "_prefab", bullet.AddComponent<BulletProjectile>());
        StandIn.Set(pool, "_amountToPool", 2);
        StandIn.Frame(1 / 30f);

        var first = ObjectPoolingBullets.Instance.GetPooledObject();
        Assert.False(first.activeSelf);
        first.SetActive(true);
        var second = ObjectPoolingBullets.Instance.GetPooledObject();
        Assert.NotSame(first, second);
        second.SetActive(true);
        Assert.Null(ObjectPoolingBullets.Instance.GetPooledObject());
    }

    [Fact]
    public void EnemyPoolGivesAnInactiveEnemyOfTheAskedTypeOnly()
    {
        var pool = new GameObject("Pool").AddComponent<ObjectPoolingEnemies>();
        var busy = MakeEnemy(EnemyType.KnifeDasher, Vector3.zero);
        var free = MakeEnemy(EnemyType.KnifeDasher, Vector3.zero, false);
        var other = MakeEnemy(EnemyType.BatSwinger, Vector3.zero, false);
        foreach (var enemy in new[] { busy, other, free }) pool.AddToPool(enemy);

        Assert.Same(free, pool.GetPooledObject(EnemyType.KnifeDasher));
        Assert.Same(other, pool.GetPooledObject(EnemyType.BatSwinger));
        Assert.Null(pool.GetPooledObject(EnemyType.Bulldozer));
    }

    [Fact]
    public void BulletDamagesEnemiesAndStopsWhenItsPassThroughIsUsedUp()
    {
        var manager = new GameObject("GameManager");
        manager.SetActive(false);
        var stats = new GameObject("Stats");
        stats.transform.SetParent(manager.transform);
        var playerStats = stats.AddComponent<PlayerStats>();
        manager.AddComponent<GameManager>();
        manager.SetActive(true);
        Time.timeScale = 1;
        playerStats.NewWeapon("Bubble Gun", "", null, 10, 1, 0.5f, 1);
        var passThrough = ScriptableObject.CreateInstance<PowerUpData>();
        passThrough.effectType = PowerUpData.PowerUpEffect.PassThrough;
        playerStats.NewPowerUp(passThrough);
        var enemies = new[] { MakeEnemy(EnemyType.KnifeDasher, new Vector3(3, 0, 0)), MakeEnemy(EnemyType.KnifeDasher, new Vector3(6, 0, 0)), MakeEnemy(EnemyType.KnifeDasher, new Vector3(9, 0, 0)) };
        var bullet = new GameObject("Bullet");
        bullet.AddComponent<BoxCollider>().isTrigger = true;
        bullet.AddComponent<BulletProjectile>().Initialize(new Vector3(1, 0, 0));

        for (int frame = 0; frame < 60; frame++) StandIn.Frame(1 / 30f);

        Assert.Equal(new[] { 90f, 90f, 100f }, System.Array.ConvertAll(enemies, e => e.GetComponent<CharacterHealth>().GetRemainingHealth()));
        Assert.False(bullet.activeSelf);
    }
}
