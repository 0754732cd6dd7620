using UnityEngine;

namespace StarterAssets
{
    /// <summary>
    /// The project's own slim version of the Starter Assets third-person controller, holding what
    /// this project calls: it moves the player on the ground plane and turns it.
    /// </summary>
    public class ThirdPersonController : MonoBehaviour
    {
        [Tooltip("Move speed of the character in m/s, taken from the player's stats")]
        public float MoveSpeed = 4.0f;
        [Tooltip("Sprint speed is the move speed times this")]
        public float SprintMultiplier = 1.5f;

        private StarterAssetsInputs _input;

        private void Start()
        {
            _input = GetComponent<StarterAssetsInputs>();
        }

        private void Update()
        {
            float speed = _input.sprint ? MoveSpeed * SprintMultiplier : MoveSpeed;
            transform.position += new Vector3(_input.move.x, 0.0f, _input.move.y) * speed * Time.deltaTime;
        }

        public void RotatePlayer(Quaternion rotation)
        {
            transform.rotation = rotation;
        }

        public void ChangeMovementSpeed()
        {
            MoveSpeed = GameManager.Instance.GetPlayerStats().GetCurrentPlayerMovementSpeed();
        }
    }
}
