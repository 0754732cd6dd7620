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
        Debug.Log("Landmine exploded!");
        OnExplode?.Invoke();

        // Only colliders with an Enemy on the same object take damage, unlike the trigger check,
        // which also searches parents.
        Collider[] colliders = Physics.OverlapSphere(transform.position, landmineExplosionRadius);
        foreach (Collider nearbyObject in colliders)
        {
            if (nearbyObject.TryGetComponent<Enemy>(out Enemy enemy))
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
