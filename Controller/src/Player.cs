/*
 * The player singleton caches its CharacterHealth and ends the game through GameManager when that
 * health raises OnDeath. Revert moves the player to a fixed point and resets its health.
 */
using UnityEngine;
using UnityEngine.InputSystem;


public class Player : MonoBehaviour
{
    public static Player Instance;

    CharacterHealth _characterHealth;

    Vector3 _startPosition;

    private void Awake()
    {
        // Only the first instance registers itself and caches its health component and start
        // position.
        if (Instance == null)
        {
            Instance = this;

            _characterHealth = GetComponent<CharacterHealth>();
            _startPosition = transform.position;
        }
    }

    private void OnEnable()
    {
        _characterHealth.OnDeath += HandleOnDeath;
    }

    private void OnDisable()
    {
        _characterHealth.OnDeath -= HandleOnDeath;
    }

    public void GenerateHealth()
    {
        _characterHealth.GenerateHealth();
    }

    private void HandleOnDeath()
    {
        GameManager.Instance.EndGame();
    }

    public void Revert()
    {
        Debug.Log(_startPosition);
        // Revert uses this fixed point; _startPosition is only logged.
        Vector3 position = new(0, 1.55f, 13);
        transform.position = position;
        _characterHealth.ResetHealth();
    }
}
