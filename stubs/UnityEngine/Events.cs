// Stand-in for the Unity engine (UnityEngine.Events): events with runtime and inspector-wired listeners.
// A plain replacement that lets the game's scripts run; not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        // Listeners wired in a prefab: a target and one of its methods, copied with the prefab.
        internal readonly List<(Object target, MethodInfo method)> persistent = new List<(Object, MethodInfo)>();

        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            var e = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var (target, method) in persistent)
                e.persistent.Add((map.TryGetValue(target, out var m) ? m : target, method));
            return e;
        }

        protected void InvokePersistent(object[] args)
        {
            foreach (var (target, method) in persistent.ToArray())
                if (target) World.Call(target, method, method.GetParameters().Length == 0 ? Array.Empty<object>() : args);
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            InvokePersistent(Array.Empty<object>());
            foreach (var l in listeners.ToArray())
            {
                try { l(); }
                catch (Exception e) { World.Report(e); }
            }
        }
    }
}
