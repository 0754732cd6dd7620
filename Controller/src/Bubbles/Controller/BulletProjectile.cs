using UnityEngine;

namespace Bubbles.Controller
{
    /// <summary>
    /// Pooled bullet: flies straight with the player's current bullet stats and goes inactive, back
    /// to the pool, when its pass-through is used up or its lifetime ends.
    /// </summary>
    public class BulletProjectile : MonoBehaviour
    {
        [SerializeField] private float _lifeTime = 3.0f;

        private Vector3 _direction;
        private float _speed;
        private float _damage;
        private int _passthrough;
        private float _timer;

        public void Initialize(Vector3 direction)
        {
            PlayerStats playerStats = GameManager.Instance.GetPlayerStats();
            _direction = direction;
            _speed = playerStats.GetCurrentBulletSpeed();
            _damage = playerStats.GetCurrentBulletDamage();
            transform.localScale = Vector3.one * playerStats.GetCurrentBulletSize();
            _passthrough = playerStats.GetCurrentPassthrough();
            _timer = 0f;
        }

        void Update()
        {
            transform.position += _direction * _speed * Time.deltaTime;

            _timer += Time.deltaTime;
            if (_timer >= _lifeTime)
            {
                gameObject.SetActive(false);
            }
        }

        void OnTriggerEnter(Collider other)
        {
            // Colliders may sit on child objects of the enemy, so parents are searched too.
            Enemy enemy = other.GetComponentInParent<Enemy>();
            if (enemy == null)
            {
                return;
            }

            enemy.TakeDamage(_damage);
            _passthrough--;
            if (_passthrough <= 0)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
