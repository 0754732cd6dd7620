/*
 * Tracks a character's health, which starts at the maximum in Awake. Damage lowers it, raises
 * OnHealthChange, and then checks for death, raising OnDeath when health is at or below zero.
 */
using UnityEngine;
using UnityEngine.Events;
using static CharacterHealth;

public class CharacterHealth : MonoBehaviour
{
    [SerializeField] private float _maxHealth = 100.0f;
    
    [SerializeField] private float _currentHealth;
    
    public HealthEvent OnDeath;
    public UnityEvent OnHealthChange;

    void Awake()
    {
        _currentHealth = _maxHealth;
    }

    /// <summary>
    /// OnHealthChange fires before the death check, so listeners see the new value even on the
    /// killing hit.
    /// </summary>
    public void TakeDamage(float damage)
    {
        Debug.Log($"{damage} damage taken");
        _currentHealth -= damage;
        OnHealthChange?.Invoke();
        ValidateHealthState();
    }

    public delegate void HealthEvent();

    private void ValidateHealthState()
    {
        // This check runs after every hit, so OnDeath fires again on each further hit while health
        // stays at or below zero.
        if (_currentHealth <= 0)
        {
            Debug.Log($"[CharacterHealth.ValidateHealthState] character {gameObject.name} has died!");
            OnDeath?.Invoke();
        }
    }

    /// <summary>
    /// Adds one point with no cap at the maximum and without raising OnHealthChange.
    /// </summary>
    public void GenerateHealth()
    {
        _currentHealth += 1;
    }

    public void ResetHealth()
    {
        _currentHealth = _maxHealth;
    }

    public float GetRemainingHealth()
    {
        return _currentHealth;
    }
}
