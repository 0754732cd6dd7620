/*
 * Turns a shoot input into bullets drawn from a shared pool, one volley per press. Update checks
 * the input flag and the reload state, and HandleShoot then raises an animator layer weight,
 * clears sprint, turns the character toward the cursor and starts a firing coroutine. The
 * coroutine sets isReloading and rotates the player toward a flat aim direction taken from a
 * cursor raycast. It then spawns bullets in a pattern chosen by the current weapon name from the
 * player stats, and waits out the reload time before clearing the flag. Update relies on Start
 * having fetched the input component.
 */
using Cinemachine;
using MoreMountains.Feedbacks;
using StarterAssets;
using System.Collections;
using UnityEngine;

namespace Bubbles.Controller
{
    public class ShootController : MonoBehaviour
    {
        [Header("Bindings")]
        [Tooltip("the position of the shot's impact")]
        public Transform ImpactPosition;

        [Header("Feedbacks")]
        [Tooltip("a feedback to call when shooting")]
        public MMFeedbacks ShootFeedback;
        [Tooltip("a feedback to call when shooting stops")]
        public MMFeedbacks ShootStopFeedback;
        [Tooltip("a feedback to call when a reload happens")]
        public MMFeedbacks ReloadFeedback;

        [SerializeField] private CinemachineVirtualCamera aimVirtualCamera;

        /// <summary>
        /// Restricts the cursor raycast to these layers. If the cursor is over nothing in them, Aim
        /// leaves the facing alone and the coroutine keeps the current forward.
        /// </summary>
        [SerializeField] private LayerMask aimColliderMask;

        [SerializeField] private Transform pfBulletProjectile;
        [SerializeField] private Transform spawnBulletPosition;

        private StarterAssetsInputs starterAssetsInputs;
        private ThirdPersonController thirdPersonController;
        private Animator animator;

        [SerializeField] AudioSource audioSource;
        [SerializeField] private Vector3 aimDirection;
        /// <summary>
        /// Stays true from the start of a volley until its reload wait ends, including while burst
        /// bullets are still spawning. It is the only guard against overlapping firing coroutines.
        /// </summary>
        private bool isReloading;

        private void Awake()
        {
            thirdPersonController = GetComponent<ThirdPersonController>();
            animator = GetComponent<Animator>();
        }

        private void Start()
        {
            starterAssetsInputs = GetComponent<StarterAssetsInputs>();
        }

        private void Update()
        {
            // The shoot flag is cleared in Shoot, so one press fires one volley; a press during a
            // volley or its reload fires once the reload is over.
            if (starterAssetsInputs.shoot && !isReloading) HandleShoot();
        }

        private void HandleShoot()
        {
            // Each call moves layer 1 only a fraction of the way toward full weight 1
            // (Time.deltaTime * 10), so a single shot nudges the weight rather than setting it.
            TransitionAnimationLayerOf(1, animator.GetLayerWeight(1), 1f);

            toggleSprint(false);
            Aim();
            Shoot();
        }

        private void Shoot()
        {
            // Each press starts a new coroutine; the next press waits for its reload.
            StartCoroutine(FireBulletsWithDelay(GameManager.Instance.GetPlayerStats().GetReloadTime()));
            starterAssetsInputs.shoot = false;
        }

        private IEnumerator FireBulletsWithDelay(float reload, int amount = 1)
        {
            isReloading = true;
            // A missed raycast keeps the player's current facing.
            var (mouseResult, mouseWorldPosition) = GetMousePosition();
            var aimDirection = mouseResult ? ((mouseWorldPosition - transform.position).normalized) : transform.forward;
            // The vector is normalized before y is zeroed, so it may be shorter than one.
            // LookRotation only needs the direction, and the zero y keeps the turn horizontal.
            aimDirection.y = 0;
            var playerRotationY = Quaternion.LookRotation(aimDirection);
            thirdPersonController.RotatePlayer(playerRotationY);

            var weaponName = GameManager.Instance.GetPlayerStats().GetWeaponName();
            var bulletCount = GameManager.Instance.GetPlayerStats().GetBulletsPerFire();

            // The name must match a case exactly. Any other name fires nothing but still waits out
            // the full reload.
            switch (weaponName)
            {
                case "Bubble Gun":
                    InstantiateBullet(spawnBulletPosition.position, Quaternion.LookRotation(aimDirection));
                    break;
                // Each bullet is followed by a pause, so the reload starts only after the last
                // pause. For example, 3 bullets and a 0.5 s reload lock firing for about 0.3 + 0.5
                // = 0.8 s.
                case "Bubble Burst":
                    for (int i = 0; i < bulletCount; i++)
                    {
                        InstantiateBullet(spawnBulletPosition.position, Quaternion.LookRotation(aimDirection));
                        yield return new WaitForSeconds(0.1f);
                    }
                    break;
                case "AutoBubbler":
                    print("semi automatic");
                    for (int i = 0; i < bulletCount; i++)
                    {
                        InstantiateBullet(spawnBulletPosition.position, Quaternion.LookRotation(aimDirection));
                        // WaitForSeconds resumes no earlier than the next frame, so this spaces
                        // bullets about one frame apart.
                        yield return new WaitForSeconds(.01f);
                    }
                    break;
                // All pellets spawn in the same frame and share one direction. Only their start
                // points differ, spread on a ring around the spawn point.
                case "Bubble Shotgun":
                    for (int i = 0; i < bulletCount; i++)
                    {
                        var spawnOffset = GetSpawnOffset(i, bulletCount);
                        InstantiateBullet(spawnBulletPosition.position + spawnOffset, Quaternion.LookRotation(aimDirection));
                    }
                    break;
                case "Bubble Sniper":
                    InstantiateBullet(spawnBulletPosition.position, Quaternion.LookRotation(aimDirection));
                    break;
                default:
                    break;
            }


            yield return new WaitForSeconds(reload);
            isReloading = false;
        }

        /// <summary>
        /// Places bullets evenly on a 0.5-unit circle in the world XZ plane, which does not turn
        /// with the aim. With 4 bullets the step is 90 degrees: index 0 gives (0.5, 0, 0) and index
        /// 1 gives about (0, 0, 0.5).
        /// </summary>
        private Vector3 GetSpawnOffset(int index, int totalBullets)
        {
            var angleStep = 360f / totalBullets;
            var angle = index * angleStep;
            var distanceFromCenter = 0.5f;

            var x = Mathf.Cos(angle * Mathf.Deg2Rad) * distanceFromCenter;
            var y = 0f;
            var z = Mathf.Sin(angle * Mathf.Deg2Rad) * distanceFromCenter;
            return new Vector3(x, y, z);
        }

        public void PlayAudio(AudioClip clip = null)
        {
            Debug.Log($"SHOOT SOUND!");

            // Plays the clip assigned to the AudioSource. Each bullet restarts it, so rapid
            // bullets cut the previous sound short.
            audioSource.Play();
        }

        private GameObject InstantiateBullet(Vector3 position, Quaternion rotation)
        {
            PlayAudio();

            // Get pool and activate bullet
            var _bulletGameObject = ObjectPoolingBullets.Instance.GetPooledObject();
            // An empty pool gives null, so no bullet appears, though the sound has already played.
            if (_bulletGameObject != null)
            {
                // Direction, position and rotation are all set before SetActive(true), so the
                // bullet is aimed and placed when it becomes active.
                var rotationDirection = (rotation * Vector3.forward);
                _bulletGameObject.GetComponent<BulletProjectile>().Initialize(rotationDirection);
                _bulletGameObject.transform.position = position;
                _bulletGameObject.transform.rotation = rotation;
                _bulletGameObject.SetActive(true);
            }
            return _bulletGameObject;
        }

        private (bool success, Vector3 position) GetMousePosition()
        {
            RaycastHit raycastHit;
            // Casts a ray from the main camera through the cursor with no distance limit. On a
            // miss it returns false with a zero vector, and callers check the flag first.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out raycastHit, Mathf.Infinity, aimColliderMask))
            {
                return (success: true, position: raycastHit.point);
            }
            else
            {
                return (success: false, position: Vector3.zero);
            }
        }

        private void Aim()
        {
            var (result, mouseWorldPosition) = GetMousePosition();
            if (result)
            {
                var aimDirection = ((mouseWorldPosition - transform.position).normalized);
                aimDirection.y = 0;
                // The blend factor is about 0.33 at 60 fps. Since this runs once per press, it
                // only partly turns the character.
                transform.forward = Vector3.Lerp(transform.forward, aimDirection, Time.deltaTime * 20f);
            }
        }

        private void toggleSprint(bool enabled)
        {
            starterAssetsInputs.sprint = enabled;
        }

        /// <summary>
        /// Starting from weight 0 at 60 fps, t is about 0.167. The first shot sets the weight to
        /// 0.167 and a second shot to about 0.31.
        /// </summary>
        void TransitionAnimationLayerOf(int layerIndex, float weight_a, float weight_b)
        {
            animator.SetLayerWeight(layerIndex, Mathf.Lerp(weight_a, weight_b, Time.deltaTime * 10f));
        }
    }
}
