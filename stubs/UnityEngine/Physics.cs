// Stand-in for Unity's physics (Collider, BoxCollider, Physics queries, Ray, RaycastHit, LayerMask):
// not Unity, only what this project calls. Boxes are axis-aligned; there are no rigid bodies.
using System;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal abstract (Vector3 min, Vector3 max) Bounds();

        internal bool Overlaps(Collider other)
        {
            var (min, max) = Bounds();
            var (otherMin, otherMax) = other.Bounds();
            for (int axis = 0; axis < 3; axis++)
                if (max[axis] < otherMin[axis] || otherMax[axis] < min[axis]) return false;
            return true;
        }
    }

    // A box around the transform's position, scaled by its localScale.
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override (Vector3 min, Vector3 max) Bounds()
        {
            Vector3 scale = transform.localScale;
            Vector3 middle = transform.position + new Vector3(center.x * scale.x, center.y * scale.y, center.z * scale.z);
            Vector3 half = new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), Math.Abs(size.z * scale.z)) / 2;
            return (middle - half, middle + half);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
            => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, ~0);

        // The nearest collider on the mask's layers, skipping those that hold the origin.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool found = false;
            foreach (var collider in StandIn.Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                var (min, max) = collider.Bounds();
                float near = 0, far = float.PositiveInfinity;
                bool inside = true;
                for (int axis = 0; axis < 3 && near <= far; axis++)
                {
                    float o = ray.origin[axis], d = ray.direction[axis];
                    inside &= o > min[axis] && o < max[axis];
                    if (Math.Abs(d) < 1e-7f)
                    {
                        if (o < min[axis] || o > max[axis]) near = float.PositiveInfinity;
                        continue;
                    }
                    float t1 = (min[axis] - o) / d, t2 = (max[axis] - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (inside || near > far || near > maxDistance || found && near >= hitInfo.distance) continue;
                found = true;
                hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, distance = near, collider = collider };
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
            => StandIn.Colliders().Where(c =>
            {
                var (min, max) = c.Bounds();
                var closest = new Vector3(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y), Math.Clamp(position.z, min.z, max.z));
                return (closest - position).sqrMagnitude <= radius * radius;
            }).ToArray();
    }
}
