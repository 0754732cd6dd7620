/*
 * Marker component; StoryPoint triggers react only to colliders carrying it.
 */
using UnityEngine;

namespace TelviLin
{
    public class StoryPointInteractor : MonoBehaviour
    {
        
    }
}
