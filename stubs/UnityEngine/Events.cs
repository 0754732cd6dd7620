// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityAction): not Unity, only what this
// project calls.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => _listeners.Add(call);

        public void RemoveListener(UnityAction call) => _listeners.Remove(call);

        public void Invoke()
        {
            foreach (var listener in _listeners.ToArray()) listener();
        }

        // Instantiate gives the copy the same listeners, as a scene's wired events are copied.
        internal UnityEvent Clone() => new UnityEvent { _listeners = new List<UnityAction>(_listeners) };
    }
}
