/*
 * Caches this object's Animator on Awake and sets its isDoneSpawning flag when spawning finishes.
 */
using UnityEngine;

public class EnemyAnimationHandler : MonoBehaviour
{
    private Animator _animator;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Relies on Awake having run first, since _animator is only assigned there.
    /// </summary>
    public void EnemySpawningDone()
    {
        Debug.Log("EnemySpawningDone");
        _animator.SetBool("isDoneSpawning", true);
    }
}
