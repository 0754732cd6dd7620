using UnityEngine;

/// <summary>
/// Starts empty: Wave adds each enemy it instantiates, and later waves reuse the inactive ones.
/// </summary>
public class ObjectPoolingEnemies : Bubbles.Controller.ObjectPooling<Enemy, ObjectPoolingEnemies>
{
    public Enemy GetPooledObject(EnemyType enemyType)
    {
        foreach (Enemy enemy in _pooledObjects)
        {
            if (!enemy.gameObject.activeInHierarchy && enemy.Type == enemyType)
            {
                return enemy;
            }
        }
        return null;
    }
}
