using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Empty component; both lifecycle methods do nothing, so attaching it has no effect.
/// </summary>
public class BubbleCopFeedbqcks : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
