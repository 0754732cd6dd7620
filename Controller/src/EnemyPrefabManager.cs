/*
 * Keeps one instance that survives scene loads and maps each EnemyType to a prefab. The map is
 * built once in Awake from the inspector list, and prefabs are handed out by type. A second
 * instance destroys its own GameObject before building anything, so lookups go through the
 * instance that was registered first.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyPrefabManager : MonoBehaviour
{

    public static EnemyPrefabManager Instance { get; private set; }

    [System.Serializable]
    public class EnemyPrefabEntry
    {
        public EnemyType enemyType;
        public GameObject prefab;
    }

    [Header("Enemy Prefabs")]
    [Tooltip("List of enemy types and their associated prefabs.")]
    public List<EnemyPrefabEntry> enemyPrefabs;

    /// <summary>
    /// Filled only by InitializeDictionary, so GetPrefabForType depends on Awake having run first.
    /// </summary>
    private Dictionary<EnemyType, GameObject> prefabDictionary;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);

        InitializeDictionary();
    }

    private void InitializeDictionary()
    {
        prefabDictionary = new Dictionary<EnemyType, GameObject>();
        // The first usable entry for a type wins. Later entries for the same type are logged as
        // duplicates and skipped, and an entry with no prefab is logged as an error and left out.
        foreach (var entry in enemyPrefabs)
        {
            if (!prefabDictionary.ContainsKey(entry.enemyType) && entry.prefab != null)
            {
                prefabDictionary.Add(entry.enemyType, entry.prefab);
            }
            else if (prefabDictionary.ContainsKey(entry.enemyType))
            {
                Debug.LogWarning($"Duplicate prefab entry found for EnemyType {entry.enemyType}. Ignoring the duplicate.");
            }
            else if (entry.prefab == null)
            {
                Debug.LogError($"Prefab is missing for EnemyType {entry.enemyType}. Please assign a prefab.");
            }
        }
    }

    public GameObject GetPrefabForType(EnemyType enemyType)
    {
        // A type with no usable entry logs an error and returns null, so callers must check the
        // result, as Wave.CreateEnemy does.
        if (prefabDictionary.TryGetValue(enemyType, out var prefab))
        {
            return prefab;
        }
        else
        {
            Debug.LogError($"No prefab found for EnemyType {enemyType}. Please check the EnemyPrefabManager setup.");
            return null;
        }
    }
}
