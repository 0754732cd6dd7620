/*
 * When a collider carrying a Player component enters this trigger, deals the fixed damage to the
 * singleton player's CharacterHealth; other colliders are ignored.
 */
using UnityEngine;
using UnityEngine.Events;

public class DoDamage : MonoBehaviour
{
    public int damage = 10;

    private void OnTriggerEnter(Collider other) {
        if (other.TryGetComponent<Player>(out Player player)) {
            Player.Instance.GetComponent<CharacterHealth>().TakeDamage(damage);
            Debug.Log($"I damaged the player for {damage} damage!");
            return;
        }

    }
}
