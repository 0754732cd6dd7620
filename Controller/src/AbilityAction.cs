using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base for spawned ability prefabs; overrides should call base.Execute so OnExecute still fires.
/// </summary>
public abstract class AbilityAction : MonoBehaviour
{
    public UnityEvent OnExecute;

    public virtual void Execute()
    {
        // Override this in specific ability scripts
        OnExecute?.Invoke();
    }
}
