// Stand-in for UnityEngine.Events: UnityAction and UnityEvent (a list of listeners that Invoke calls
// in the order they were added). Listeners set in a prefab's inspector are absent; only those the code
// adds are called.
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
