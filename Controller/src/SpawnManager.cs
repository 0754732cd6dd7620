/*
 * Releases a wave's enemies onto spawn points over time. SpawnEnemiesForWave stores the enemy
 * list, deactivates those enemies and enables spawning. Every spawnInterval seconds, Update
 * launches a batch of up to maxSpawns enemies, and each one waits for a free Spawnpoint, is
 * placed, reset and activated, then holds that point for two seconds. Spawnpoint.IsSpawning is the
 * lock shared by these coroutines, and Revert stops them all, frees the points and drops the list.
 */
using System.Collections;
using UnityEngine;
using TelviLin;

public class SpawnManager : Singleton<SpawnManager>
{
    [Header("Spawn Points")]
    [SerializeField] Transform[] spawnPoints;

    [Header("Spawn Settings")]
    [SerializeField] float spawnInterval = 3.5f;
    [SerializeField] int maxSpawns = 10;
    int currentSpawns;

    bool _startSpawning;

    Enemy[] _spawningList;

    float _currentTimer;

    void Start()
    {
        // Starting at the interval makes the first batch launch on the first frame that spawning
        // is enabled, unless Revert has zeroed the timer.
        _currentTimer = spawnInterval;
    }

    void Update()
    {
        HandleSpawning();
    }

    private void HandleSpawning()
    {
        if (!_startSpawning)
        {
            return;
        }

        _currentTimer += Time.deltaTime;
        if (_currentTimer >= spawnInterval)
        {
            // The timer resets to zero rather than subtracting the interval, so any overshoot from
            // a long frame is dropped.
            _currentTimer = 0.0f;
            Spawn();
        }
    }

    private void Spawn()
    {
        StartCoroutine(SpawnEnemies());
    }

    private IEnumerator SpawnEnemies()
    {
        // The loop never yields, so a whole batch is handed out in one frame. For example, 10
        // enemies with a batch size of 4 give batches of 4, 4 and 2, and the third batch then
        // finds the list used up and turns spawning off.
        for (int i = 0; i < maxSpawns; i++)
        {
            if (!_startSpawning || _spawningList == null)
            {
                break;
            }

            // Once every enemy in the list has been handed to a spawn, spawning stops until the
            // next wave sets it up again.
            if (currentSpawns >= _spawningList.Length)
            {
                _startSpawning = false;
                yield break;
            }

            Enemy enemy = _spawningList[currentSpawns++];
            StartCoroutine(SpawnEnemyCoroutine(enemy));
        }
    }


    private IEnumerator SpawnEnemyCoroutine(Enemy enemy)
    {
        bool enemySpawned = false;

        while (!enemySpawned)
        {
            // Spawn points are scanned in order and the first free one is taken. If none is free,
            // the coroutine retries every 0.75 seconds until one is.
            foreach (Transform spawnPoint in spawnPoints)
            {
                Spawnpoint spawnpointComponent = spawnPoint.GetComponent<Spawnpoint>();
                if (spawnpointComponent != null && !spawnpointComponent.IsSpawning)
                {
                    spawnpointComponent.IsSpawning = true;
                    enemy.gameObject.transform.position = spawnPoint.position;
                    enemy.gameObject.transform.rotation = spawnPoint.rotation;
                    enemy.ResetEnemy();

                    if (enemy != null)
                    {
						enemy.gameObject.SetActive(true);
						enemy.Initialize();
					}

                    enemySpawned = true;
                    // The point stays locked for two seconds after the enemy appears, so no other
                    // enemy is placed on it during that time.
                    yield return new WaitForSeconds(2f);
                    spawnpointComponent.IsSpawning = false;
                    break;
                }
            }

            if (!enemySpawned)
            {
                yield return new WaitForSeconds(0.75f);
            }
        }
    }
    public void SpawnEnemiesForWave(Enemy[] enemies, int enemiesAtATime)
    {
        // enemiesAtATime becomes the batch size. The counter restarts so the new list is read from
        // its first entry.
        maxSpawns = enemiesAtATime;
        currentSpawns = 0;

        _spawningList = enemies;
        foreach (Enemy enemy in _spawningList)
        {
			// These enemies stay inactive until SpawnEnemyCoroutine places and activates them.
			enemy.gameObject.SetActive(false);
		}

        _startSpawning = true;
    }

    public void Revert()
	{
        // Spawns still waiting for a point stop, and the points they hold are freed.
        StopAllCoroutines();
        foreach (Transform spawnPoint in spawnPoints)
        {
            if (spawnPoint.TryGetComponent(out Spawnpoint spawnpointComponent)) spawnpointComponent.IsSpawning = false;
        }
        currentSpawns = 0;
		_currentTimer = 0.0f;
		_startSpawning = false;

		// Deactivates every enemy of the current wave, if any, so the pool can hand them out again.
		foreach (var enemy in _spawningList ?? new Enemy[0])
		{
            enemy.ResetEnemy();
			enemy.gameObject.SetActive(false);
		}

		_spawningList = null;
	}
}
