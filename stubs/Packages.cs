// Stand-ins for the outside packages the scripts use: TextMeshPro (TMPro), Cinemachine, Feel
// (MoreMountains.Feedbacks) and A* Pathfinding (Pathfinding). Not those packages: only the members
// this project calls, written from its callers.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text { get; set; }

        public float alpha { get; set; } = 1f;
    }

    public class TextMeshProUGUI : TMP_Text { }
}

namespace Cinemachine
{
    // Only a serialized field here.
    public class CinemachineVirtualCamera : MonoBehaviour { }
}

namespace MoreMountains.Feedbacks
{
    // Only a serialized field here.
    public class MMFeedbacks : MonoBehaviour { }
}

namespace Pathfinding
{
    public class AIDestinationSetter : MonoBehaviour
    {
        public Transform target;
    }

    /// <summary>
    /// Each frame moves its GameObject straight toward its AIDestinationSetter's target on the
    /// ground plane at maxSpeed, stopping within endReachedDistance. No graph, no obstacles.
    /// </summary>
    public class AIPath : MonoBehaviour
    {
        public float maxSpeed = 5f;
        public float endReachedDistance = 0.2f;

        public Vector3 velocity { get; private set; }

        public bool reachedDestination => Flat(out _) is float distance && distance <= endReachedDistance + 1e-3f;

        private void Update()
        {
            velocity = Vector3.zero;
            if (!(Flat(out Vector3 toTarget) is float distance) || distance <= endReachedDistance || Time.deltaTime <= 0) return;
            float step = Mathf.MoveTowards(0, distance - endReachedDistance, maxSpeed * Time.deltaTime);
            velocity = toTarget / distance * step / Time.deltaTime;
            transform.position += toTarget / distance * step;
        }

        // Distance to the target on the ground plane, or null with no target.
        private float? Flat(out Vector3 toTarget)
        {
            toTarget = Vector3.zero;
            var setter = GetComponent<AIDestinationSetter>();
            if (setter == null || setter.target == null) return null;
            toTarget = setter.target.position - transform.position;
            toTarget.y = 0;
            return toTarget.magnitude;
        }
    }
}
