// Stand-in for Unity's UnityEngine.Events: UnityEvent with runtime and persistent (scene-bound) listeners; not the real engine.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // A listener bound by a scene or prefab: Instantiate's copy remaps target into the clone.
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
    }

    [Serializable]
    public class UnityEvent
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] List<UnityAction> calls;

        public void AddListener(UnityAction call) { (calls ??= new List<UnityAction>()).Add(call); }
        public void RemoveAllListeners() { calls?.Clear(); }

        public void AddPersistentListener(Object target, string methodName, object arg = null)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = arg });
        }

        // As in Unity: persistent listeners first (skipping destroyed targets), then runtime ones.
        public void Invoke()
        {
            foreach (PersistentCall c in persistentCalls.ToArray())
                if (c.target != null) Messages.Call(c.target, c.methodName, c.argument);
            if (calls == null) return;
            foreach (UnityAction a in calls.ToArray()) a();
        }
    }

    // Calls a method by name, as persistent listeners and animation events do.
    internal static class Messages
    {
        // On a GameObject without the method, calls it on each component that has it (like SendMessage).
        internal static bool Call(object target, string name, object arg)
        {
            MethodInfo m = Find(target.GetType(), name, arg);
            if (m != null) { Run(m, target, arg); return true; }
            bool any = false;
            if (target is GameObject go)
                foreach (Component c in go.GetComponents<Component>())
                {
                    m = Find(c.GetType(), name, arg);
                    if (m != null) { Run(m, c, arg); any = true; }
                }
            if (!any) Debug.LogWarning(name + " has no receiver on " + target);
            return any;
        }

        static MethodInfo Find(Type t, string name, object arg)
        {
            MethodInfo none = null;
            for (; t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && arg != null && ps[0].ParameterType.IsInstanceOfType(arg)) return m;
                    if (ps.Length == 0 && none == null) none = m;
                }
            return none;
        }

        static void Run(MethodInfo m, object target, object arg)
        {
            try { m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }
}
