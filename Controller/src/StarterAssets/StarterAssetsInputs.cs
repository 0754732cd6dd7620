using UnityEngine;

namespace StarterAssets
{
    /// <summary>
    /// The project's own slim version of the Starter Assets input class, holding what this project
    /// calls: the player's input sets these values.
    /// </summary>
    public class StarterAssetsInputs : MonoBehaviour
    {
        public Vector2 move;
        public bool sprint;
        public bool shoot;
    }
}
