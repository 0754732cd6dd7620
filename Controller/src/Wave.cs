/*
 * A ScriptableObject describing one wave: its number, enemy count, allowed enemy types as flags,
 * duration and batch size. GetWaveEnemies builds the enemy list by drawing a random allowed type
 * for each slot. Each enemy is taken from the pool, or instantiated from EnemyPrefabManager's
 * prefab and added to the pool.
 */
using System;
using System.Collections.Generic;
using Bubbles.Controller;
using TelviLin;
using UnityEngine;

[CreateAssetMenu(fileName = "Wave", menuName = "Waves/New Wave")]
public class Wave : ScriptableObject
{
    public int WaveCount;
    public int EnemiesCount;
    /// <summary>
    /// Treated as a bit mask: a type is allowed when it shares any bit with this value.
    /// </summary>
    public EnemyType AllowedEnemyTypes;
    public float WaveTimeInSeconds;
    public int EnemiesAtATime;

    public bool IsEnemyTypeAllowed(EnemyType enemyType)
    {
        // For example, a mask of 5 allows a type with value 4 (5 & 4 = 4) but not one with value 2
        // (5 & 2 = 0).
        return (AllowedEnemyTypes & enemyType) != 0;
    }

    public Enemy[] GetWaveEnemies()
    {
        List<Enemy> enemies = new List<Enemy>();

        // An enemy that can be neither pooled nor created is skipped, so the array can be shorter
        // than EnemiesCount.
        for (int i = 0; i < EnemiesCount; i++)
        {
            EnemyType randomEnemyType = GetRandomAllowedEnemyType();
            Enemy enemy = Singleton<ObjectPoolingEnemies>.Instance.GetPooledObject(randomEnemyType);

            if (enemy == null)
            {
                enemy = CreateEnemy(randomEnemyType);
            }

            if (enemy != null)
            {
                // Activated and reset here. SpawnManager later deactivates them until each one is
                // placed.
                enemy.gameObject.SetActive(true);
                enemy.ResetEnemy();
                enemies.Add(enemy);
            }
        }

        return enemies.ToArray();

    }

    private Enemy CreateEnemy(EnemyType enemyType)
    {
        Debug.Log($"Instantiating new enemy of type {enemyType}");

        GameObject prefab = EnemyPrefabManager.Instance.GetPrefabForType(enemyType);
        if (prefab != null)
        {
            Enemy enemy = Instantiate(prefab).GetComponent<Enemy>();

            if (enemy != null)
            {
                Singleton<ObjectPoolingEnemies>.Instance.AddToPool(enemy);
            }

            return enemy;
        }

        Debug.LogError($"No prefab found for enemy type {enemyType}");
        return null;
    }

    private EnemyType GetRandomAllowedEnemyType()
    {
        EnemyType[] allEnemyTypes = (EnemyType[])Enum.GetValues(typeof(EnemyType));
        List<EnemyType> allowedEnemyTypes = new List<EnemyType>();

        foreach (var enemyType in allEnemyTypes)
        {
            // None is excluded even when the mask matches it. If no other type is allowed, the
            // method returns None.
            if (IsEnemyTypeAllowed(enemyType) && enemyType != EnemyType.None)
            {
                allowedEnemyTypes.Add(enemyType);
            }
        }

        if (allowedEnemyTypes.Count > 0)
        {
            // Integer Range excludes the upper bound, so the index stays inside the list and each
            // allowed type is equally likely.
            int randomIndex = UnityEngine.Random.Range(0, allowedEnemyTypes.Count);
            return allowedEnemyTypes[randomIndex];
        }

        return EnemyType.None;
    }
}
