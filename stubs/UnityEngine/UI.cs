// Stand-in for Unity's UnityEngine.UI and UnityEngine.InputSystem: not Unity, only what this
// project names.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.InputSystem
{
    // Placeholder so that the scripts' using directive resolves; nothing calls it.
    public class PlayerInput : MonoBehaviour { }
}
