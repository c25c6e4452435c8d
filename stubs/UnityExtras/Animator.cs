// Stand-in for Unity's Animator: records bools and runs the clip events a scene registered; not the real engine.
using System;
using System.Collections.Generic;
using StandIns;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // One animation event: when state or trigger `key` starts, after `time` seconds call `methodName`.
        [Serializable]
        public class ClipEvent
        {
            public string key;
            public Object target;
            public string methodName;
            public float time;
        }

        class Pending
        {
            public Animator animator;
            public ClipEvent clip;
            public float left;
        }

        static readonly List<Pending> pending = new List<Pending>();
        static readonly Func<bool> busy = () => pending.Count > 0;
        static bool hooked;

        // Kept by Instantiate's copy, with targets remapped into the clone.
        public List<ClipEvent> clipEvents = new List<ClipEvent>();
        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();

        // Registered by the host's scenes. A null target means this animator's GameObject (SendMessage-like).
        public void AddEvent(string stateOrTrigger, Object target, string methodName, float time = 0f)
        {
            clipEvents.Add(new ClipEvent { key = stateOrTrigger, target = target, methodName = methodName, time = time });
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Begin(stateName);
        }

        public void SetTrigger(string name)
        {
            Begin(name);
        }

        public void SetBool(string name, bool value) { (bools ??= new Dictionary<string, bool>())[name] = value; }
        public bool GetBool(string name) { return bools != null && bools.TryGetValue(name, out bool v) && v; }

        // Leaving a clip drops its events still to come; the new clip's events are scheduled.
        void Begin(string key)
        {
            pending.RemoveAll(p => p.animator == this);
            foreach (ClipEvent e in clipEvents)
                if (e.key == key) pending.Add(new Pending { animator = this, clip = e, left = e.time });
            if (!Player.BusyChecks.Contains(busy)) Player.BusyChecks.Add(busy);
            if (hooked) return;
            hooked = true;
            Player.OnFrame += Tick;
            Player.OnReset += pending.Clear;
        }

        static void Tick()
        {
            foreach (Pending p in pending.ToArray())
            {
                if (!pending.Contains(p)) continue;
                if (p.animator == null || !p.animator.isActiveAndEnabled) { pending.Remove(p); continue; }
                p.left -= Time.deltaTime;
                if (p.left > 0f) continue;
                pending.Remove(p);
                object target = (object)p.clip.target == null ? p.animator.gameObject : p.clip.target;
                if (target is Object o && o == null) continue;
                Player.Call(() => Messages.Call(target, p.clip.methodName, null));
            }
        }
    }
}
