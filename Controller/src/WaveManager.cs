/*
 * Drives the wave sequence. Next advances the wave number, fades a "Wave N" title in and out,
 * picks the matching Wave asset, asks it for enemies, hands them to SpawnManager and starts the
 * countdown. Update moves on when the time runs out, and ValidateCompletionState moves on earlier
 * once every enemy has ascended, dropping the pickup at the enemy passed in. Revert deactivates
 * the wave's enemies and restarts from wave 1, and OnWaveChange tells listeners the new number.
 */
using TelviLin;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

using Random = System.Random;

public class WaveManager : Singleton<WaveManager>
{

    [SerializeField] TextMeshProUGUI _waveTitle;

    [SerializeField] PickupableObject _wavePickupReference;

    /// <summary>
    /// One-based once Next has run: 0 before the first wave, 1 during wave 1.
    /// </summary>
    [SerializeField] int _currentWaveIndex;

    [SerializeField] float _remainingWaveTime;

    [SerializeField] List<Wave> _waves = new List<Wave>();
    public delegate void WaveEvent(int wave);
    public WaveEvent OnWaveChange;

    Wave _currentWave;
    public Wave Wave { get => _currentWave; }

    bool _isWaveStarted;

    Enemy[] _enemiesInWave;

    void Start()
    {
        // The first wave begins as soon as the scene starts.
        Next();
    }


    void Update()
    {
        if (_isWaveStarted)
        {
            _remainingWaveTime -= Time.deltaTime;
            if (IsCompletedTime())
            {
                Next();
            }
        }
    }

    public void Next()
    {
        _isWaveStarted = false;

        _currentWaveIndex++;
        _waveTitle.text = $"Wave {_currentWaveIndex}";
        StartCoroutine(FadeInOut());

        Debug.Log($"currentwaveIndex {_currentWaveIndex} and last possible wave {_waves.Count}");

        Wave wave;

		// Past the end of the list, the last asset is reused. With 5 assets, waves 5, 6, 7 and on
		// all use _waves[4].
		if (_currentWaveIndex >= _waves.Count)
		{
			wave = _waves[_waves.Count - 1];
        }
        else
        {
            wave = _waves[_currentWaveIndex - 1];
        }

        // If the slot is null or holds an asset numbered differently, as with the reused last
        // asset, the code searches for an asset whose WaveCount matches. If none matches, the
        // first pick is kept.
        if (wave == null || wave.WaveCount != _currentWaveIndex)
        {
            Debug.Log("[WaveManager.Next] Error: the wave is null or is not the same as the current wave int");
            foreach (Wave w in _waves)
            {
                if (w.WaveCount == _currentWaveIndex)
                {
                    wave = w;
                    break;
                }
            }
        }
        _currentWave = wave;
        // Enemies are handed out before OnWaveChange fires and before the timer is set.
        SpawnEnemies(_currentWave);
        OnWaveChange?.Invoke(_currentWaveIndex);
        _remainingWaveTime = wave.WaveTimeInSeconds;
        // The wave is marked started last, so Update doesn't count down a wave that isn't
        // configured yet.
        _isWaveStarted = true;
    }

    private IEnumerator FadeInOut()
    {
        yield return StartCoroutine(Fade(0f, 1f, 0.75f));
        // The title fades in over 0.75 seconds, holds for 1.25 and fades out over 0.75, about 2.75
        // seconds in all, while the wave runs alongside.
        yield return new WaitForSeconds(1.25f);
        yield return StartCoroutine(Fade(1f, 0f, 0.75f));
    }

    private IEnumerator Fade(float startAlpha, float endAlpha, float duration)
    {
        float elapsed = 0f;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            // elapsed / duration can pass 1 on the last frame. Lerp clamps it, and the alpha is
            // set to endAlpha after the loop anyway.
            _waveTitle.alpha = Mathf.Lerp(startAlpha, endAlpha, elapsed / duration);
            yield return null;
        }
        _waveTitle.alpha = endAlpha;
    }

    private bool IsCompletedTime()
    {
        if (_remainingWaveTime > 0.0f)
        {
            return false;
        }
        return true;
    }

    private bool IsCompleted()
    {
        // The wave is complete when time is up or no listed enemy lacks HasAscended. An empty list
        // counts as complete.
        if (IsCompletedTime())
        {
            return true;
        }
        foreach (Enemy enemy in _enemiesInWave)
        {
            if (!enemy.HasAscended)
            {
                Debug.Log("there is an enemy that hasn't ascended yet");
                return false;
            }
        }
        return true;
    }

    public void ValidateCompletionState(Enemy enemy)
    {
        if (IsCompleted())
        {
            // The pickup is placed before Next, at the enemy whose report completed the wave.
            SpawnPickupOnEnemy(enemy);
            Next();
        }
    }

    public void SpawnEnemies(Wave wave)
    {
        _enemiesInWave = wave.GetWaveEnemies();
        SpawnManager.Instance.SpawnEnemiesForWave(_enemiesInWave, wave.EnemiesAtATime);
    }

    public void SpawnPickupOnEnemy(Enemy enemy)
    {
        _wavePickupReference.gameObject.SetActive(true);
        _wavePickupReference.SpawnOnEnemy(enemy);
    }

    public void Revert()
    {
        _isWaveStarted = false;
        _currentWaveIndex = 0;
        _remainingWaveTime = 0f;
        _currentWave = null;

        // The empty fallback lets Revert run before any wave has spawned.
        foreach (Enemy enemy in _enemiesInWave ?? new Enemy[0])
        {
            enemy.ResetEnemy();
            enemy.gameObject.SetActive(false);
        }
        _enemiesInWave = null;
        // The index was reset to 0, so Next starts again at wave 1.
        Next();
    }
}
