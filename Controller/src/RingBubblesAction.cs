using TelviLin;
using UnityEngine;

public class RingBubblesAction : AbilityAction
{
    [SerializeField] private int bulletCount = 8; // Number of projectiles
    [SerializeField] private float spawnRadius = 2f; // Distance of projectiles from player
    [SerializeField] private GameObject bulletPrefab;
    [SerializeField] private float bulletSpeed = 10.0f; // Speed of projectiles

    public override void Execute()
    {
        SpawnBullets();
        base.Execute();
    }

    public void SpawnBullets()
    {
        Vector3 playerPosition = transform.position;
        // Raised by 1 unit above the action's spawn point, which is the player's position.
        playerPosition.y += 1; // Shift up slightly, should spawn the projectiles higher in the scene

        // Validate input
        if (bulletCount <= 0)
        {
            Debug.LogWarning("Bullet count must be greater than zero!");
            return;
        }

        // Spreads the bullets evenly; 8 bullets give 45° steps.
        float angleStep = 360f / bulletCount;
        for (int i = 0; i < bulletCount; i++)
        {
            // Calculate the angle and direction
            float angle = i * angleStep * Mathf.Deg2Rad; // Convert to radians
            Vector3 direction = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)); // Horizontal circle

            // Calculate spawn position
            Vector3 spawnPosition = playerPosition + direction * spawnRadius;

            // Spawn the bullet
            Quaternion rotation = Quaternion.LookRotation(direction, Vector3.up);
            // Each bullet's position and rotation are set before it is activated. Without a
            // BulletProjectile, the bullet stays inactive.
            GameObject bullet = ObjectPoolingBullets.Instance.GetPooledObject();
            bullet.transform.position = spawnPosition;
            bullet.transform.rotation = rotation;

            Bubbles.Controller.BulletProjectile bulletScript = bullet.GetComponent<Bubbles.Controller.BulletProjectile>();
            if (bulletScript != null) {
                bullet.SetActive(true);
                bulletScript.Initialize(direction.normalized); // Pass the direction to the projectile
            }
        }
    }
}
