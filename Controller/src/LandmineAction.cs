using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Stays in the scene until an enemy touches it; then it damages every enemy in the radius and
/// destroys itself.
/// </summary>
public class LandmineAction : AbilityAction
{
    [SerializeField] private float landmineExplosionRadius = 5.0f;
    [SerializeField] private float landmineDamage = 50.0f;
    public UnityEvent OnExplode;
    private bool _exploded;

    // Logic for when the player (or an enemy) hits the landmine
    void OnTriggerEnter(Collider other)
    {
        // Check if the collided object is an enemy
        Enemy enemy = other.GetComponent<Enemy>();
        // Colliders may sit on child objects of the enemy, so the parent is checked as well.
        if (enemy == null)
        {
            enemy = other.GetComponentInParent<Enemy>();
        }

        if (enemy != null)
        {
            Explode();
        }
        else
        {
            Debug.Log("not an enemy");
        }
    }

    public void Explode()
    {
        // Destroy waits for the frame's end, so later triggers of the same step must not explode
        // the mine again.
        if (_exploded) return;
        _exploded = true;
        Debug.Log("Landmine exploded!");
        OnExplode?.Invoke();

        // As in the trigger check, parents are searched too; each enemy takes damage once, however
        // many of its colliders are in the radius.
        Collider[] colliders = Physics.OverlapSphere(transform.position, landmineExplosionRadius);
        HashSet<Enemy> damaged = new HashSet<Enemy>();
        foreach (Collider nearbyObject in colliders)
        {
            Enemy enemy = nearbyObject.GetComponentInParent<Enemy>();
            if (enemy != null && damaged.Add(enemy))
            {
                enemy.TakeDamage(landmineDamage);
            }
        }

        Destroy(gameObject);
    }

    public override void Execute()
    {
        // Simulate the landmine instantly appearing under the player
        Vector3 spawnPosition = Player.Instance.transform.position;

        // Perform a raycast to check for ground under the player
        if (Physics.Raycast(spawnPosition, Vector3.down, out RaycastHit hit, 10f)) // Adjust max distance
        {
            transform.position = spawnPosition;
            transform.rotation = Quaternion.identity;
        }
        else
        {
            Debug.LogWarning("Landmine could not be placed: No ground detected below the player.");
        }

        base.Execute();
    }
}
