/*
 * Finds the item nearest a position, with a generic form for MonoBehaviour types and a separate
 * form for colliders. Both skip null items and return null for an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelviLin
{
    public static class Utilities
    {
        public static T Closest<T>(IEnumerable<T> list, Vector3 position) where T : MonoBehaviour
        {
            T closest = default;

            float minDistance = float.MaxValue;

            foreach (var item in list)
            {
                if (item == null) continue;

                // Squared distance keeps the same order as true distance without a square root;
                // distances 3 and 4 compare as 9 and 16.
                var distance = (item.transform.position - position).sqrMagnitude;

                // Strict less-than keeps the first of equally near items.
                if(distance < minDistance)
                {
                    minDistance = distance;
                    closest = item;
                }
            }

            return closest;
        }

        public static Collider Closest(IEnumerable<Collider> list, Vector3 position)
        {
            Collider closest = null;

            float minDistance = float.MaxValue;

            foreach (var item in list)
            {
                if (item == null) continue;

                var distance = (item.transform.position - position).sqrMagnitude;

                if (distance < minDistance)
                {
                    minDistance = distance;
                    closest = item;
                }
            }

            return closest;
        }
    }
}
