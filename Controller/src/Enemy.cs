/*
 * Drives one enemy through spawning, chasing, attacking and death. On Initialize, a coroutine
 * raises the enemy from one unit below its position with its colliders off, until the animator's
 * isDoneSpawning flag is set. After that, Update points the pathfinding destination at the player
 * every frame and alternates between a moving state and a waiting state. Reaching the player
 * starts the Attack animation and the wait. Death tells WaveManager and deactivates the object,
 * and ResetEnemy prepares it for another spawn.
 */
using System.Collections;
using TelviLin;
using Pathfinding;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    [SerializeField] private AIPath _aiPath;
    [SerializeField] private Animator _animator;
    [SerializeField] private CharacterHealth _characterHealth;
    [SerializeField] private AIDestinationSetter _destinationSetter;
    [SerializeField] private EnemyType _enemyType;
    [SerializeField] private bool _hasAscended;

    //enemy stop
    [SerializeField] private float waitTime = 1.0f; 
    /// <summary>
    /// Waiting ends only when both waitTime has passed and the player is farther than this; with
    /// the defaults, that means at least one second and more than ten units.
    /// </summary>
    [SerializeField] private float moveThresholdDistance = 10.0f; // Distance to detect player change
    private float _timer = 0f; 
    private bool _isWaiting = false; 

    public EnemyType Type => _enemyType;
    public bool HasAscended => _hasAscended;

    // Event Subscription
    void OnEnable() => _characterHealth.OnDeath += CharacterHealth_OnDeath;
    void OnDisable() => _characterHealth.OnDeath -= CharacterHealth_OnDeath;

    // Update Loop
    void Update()
    {
        _animator.SetFloat("Speed", _aiPath.velocity.magnitude);
        // Clearing the target while spawning stops the path agent from chasing during the rise;
        // once spawning is done, the target is reassigned every frame.
        if (!_animator.GetBool("isDoneSpawning")) {
            _destinationSetter.target = null;
        }
        else {
            _destinationSetter.target = Player.Instance.transform;
        }

        if (_isWaiting)
        {
            HandleWait();
        }
        else
        {
            Move();
        }
    }

    /// <summary>
    /// _timer keeps counting while the player stays close, so if waitTime has already passed, the
    /// enemy resumes as soon as the player gets far enough away.
    /// </summary>
    void HandleWait()
    {
        _timer += Time.deltaTime;

        if (_timer >= waitTime && Vector3.Distance(transform.position, Player.Instance.transform.position) > moveThresholdDistance)
        {
            _isWaiting = false;
            _timer = 0f;
            Attack(false);
        }
    }

    // Chase Player logic
    void Move()
    {
        // Move does no steering, because AIPath drives the body toward the target itself; this
        // only detects arrival, so it can switch to waiting and start the attack.
        if (_aiPath.reachedDestination)
        {
            _isWaiting = true;
            Attack(true);
            return;
        }
    }

    // Attack logic
    void Attack(bool reachedDestination)
    {
        if (reachedDestination)
        {
            Debug.Log("Enemy attacking!");
        }
        // The Attack bool goes true on arrival and false when the wait ends.
        _animator.SetBool("Attack", reachedDestination);
    }

    public void Initialize(){
        StartCoroutine(GraduallyMoveUp());
    }

    IEnumerator GraduallyMoveUp()
    {
        // Colliders in the whole hierarchy stay off during the rise, so nothing can hit the enemy
        // or be hit by it until spawning ends.
        ToggleColliders(false);
        // The enemy drops one unit and rises at two units per second, so it needs half a second to
        // return. The loop ends on the animator flag, not on arrival: if the flag is set sooner,
        // the enemy stays below its start height, and MoveTowards never overshoots.
        float targetY = transform.position.y;
        float moveDownY = targetY - 1;
        float moveSpeed = 2;

        Vector3 position = transform.position;
        position.y = moveDownY;
        transform.position = position;

        while(!_animator.GetBool("isDoneSpawning")){
            position = transform.position;
            position.y = Mathf.MoveTowards(position.y, targetY, moveSpeed * Time.deltaTime);
            transform.position = position;

            yield return null;
        }
        Debug.Log("initialize enemy", this);
        
        if (Player.Instance != null)
        {
            _destinationSetter.target = Player.Instance.transform;
        }
        else
        {
            Debug.LogError("Warning! Player instance is not initialized yet!");
        }
        ToggleColliders(true);
    }

    private void ToggleColliders(bool active)
    {
        Collider[] colliders = GetComponentsInChildren<Collider>();
        foreach (Collider collider in colliders)
        {
            collider.enabled = active;
        }
    }

    /// <summary>
    /// _hasAscended is set before WaveManager is notified, so the manager sees the enemy as done.
    /// Deactivating the object runs OnDisable, which unsubscribes this handler.
    /// </summary>
    public void CharacterHealth_OnDeath()
    {
        _hasAscended = true;
        WaveManager.Instance.ValidateCompletionState(this);
        gameObject.SetActive(false);
    }

    public void TakeDamage(float damage)
    {
        _characterHealth.TakeDamage(damage);
    }

    /// <summary>
    /// Clearing isDoneSpawning keeps Update from targeting the player until the next spawn rise
    /// finishes.
    /// </summary>
    public void ResetEnemy()
    {
        _animator.SetBool("isDoneSpawning", false);
        _hasAscended = false;

        _characterHealth.ResetHealth();
    }
}
