// Stand-in for UnityEngine.Events (Unity is not available here): UnityEvent calls its persistent
// calls (a target object and a method name, as a scene stores them; Instantiate remaps the target
// like any reference) and then its runtime listeners, in order.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [Serializable]
        class PersistentCall
        {
            public Object target;
            public string methodName;
            public object argument;
            public bool hasArgument;
        }

        List<PersistentCall> persistent = new List<PersistentCall>();
        List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);

        // Driver hooks: what a scene's inspector would store (Unity's UnityEventTools.AddPersistentListener).
        public void AddPersistentListener(Object target, string methodName) =>
            persistent.Add(new PersistentCall { target = target, methodName = methodName });
        public void AddPersistentListener(Object target, string methodName, object argument) =>
            persistent.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, hasArgument = true });

        public void Invoke()
        {
            foreach (PersistentCall p in persistent.ToArray())
            {
                if (!p.target) continue;
                MethodInfo m = Find(p.target.GetType(), p.methodName, p.hasArgument ? 1 : 0);
                if (m == null) { Debug.LogError($"Method {p.methodName} not found on {p.target.GetType().Name}"); continue; }
                try { m.Invoke(p.target, p.hasArgument ? new[] { p.argument } : null); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
            foreach (UnityAction call in calls.ToArray()) call();
        }

        static MethodInfo Find(Type t, string name, int args)
        {
            for (; t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args) return m;
            return null;
        }
    }
}
