// Stand-in for Unity's UnityEvent and UnityAction (the engine is absent here): runtime listeners,
// and the persistent calls a scene or prefab wires (target object, method name, static argument),
// which a prefab file gives as {"calls": [{"target": "child/path", "method": "Name", "argument": "x"}]}.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        public GameObject target;
        public string method;
        public string argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> m_Listeners = new List<Delegate>();
        [SerializeField] internal List<PersistentCall> calls = new List<PersistentCall>();
        internal void Add(Delegate d) { m_Listeners.Add(d); }
        internal void Remove(Delegate d) { m_Listeners.Remove(d); }
        public void RemoveAllListeners() { m_Listeners.Clear(); }

        // A persistent call reaches the first component of its target that has the method.
        internal void InvokePersistent(object dynamicArg)
        {
            foreach (PersistentCall call in calls.ToArray())
            {
                if (call.target == null) continue;
                foreach (Component c in call.target.GetComponents<Component>())
                {
                    MethodInfo m = Messages.FindForArgument(c.GetType(), call.method, call.argument ?? dynamicArg);
                    if (m == null) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    object[] args = ps.Length == 0 ? null : new[] { Messages.ConvertArgument(call.argument ?? dynamicArg, ps[0].ParameterType) };
                    m.Invoke(c, args);
                    break;
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke()
        {
            InvokePersistent(null);
            foreach (Delegate d in m_Listeners.ToArray()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (Delegate d in m_Listeners.ToArray()) ((UnityAction<T0>)d)(arg0);
        }
    }
}
