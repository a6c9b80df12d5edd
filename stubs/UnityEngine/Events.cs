// Stand-in for UnityEngine.Events: UnityAction and UnityEvent (a list of listeners that Invoke calls
// in the order they were added). Listeners set in a prefab's inspector are absent; only those the code
// or the host adds are called (Instantiate points one on a method of the prefab's own components at
// the clone's, as Unity does a persistent call).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public partial class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke()
        {
            foreach (var l in listeners.ToArray()) l();
        }
    }
}
