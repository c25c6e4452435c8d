// Stand-in for the Unity player loop (the host drives it): frames, Start/Update, coroutines, pending Destroy, reset for tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace StandIns
{
    public static class Player
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static int building;
        static bool inFrame;
        internal static Action pendingScene;

        // DOTween and other stand-ins advance here, after Update and coroutines.
        public static event Action OnFrame;
        // Raised by Reset so other stand-ins clear their statics.
        public static event Action OnReset;
        // Extra conditions that keep the player busy (e.g. tweens playing).
        public static readonly List<Func<bool>> BusyChecks = new List<Func<bool>>();
        public static readonly List<string> OpenedUrls = new List<string>();
        // Exceptions thrown by game code inside messages and coroutines (logged and swallowed, as Unity does).
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static bool Building { get { return building > 0; } }
        internal static bool InFrame { get { return inFrame; } }
        public static bool Busy
        {
            get { return coroutines.Any(c => !c.done) || pendingDestroy.Count > 0 || pendingScene != null || BusyChecks.Any(f => f()); }
        }

        // Runs code that creates objects as a scene load does: the objects it makes get Awake/OnEnable only after it ends.
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally
            {
                if (--building == 0)
                {
                    List<GameObject> all = GameObject.All();
                    foreach (GameObject go in all) go.pending = false;
                    foreach (GameObject go in all) if (go.transform.parent == null) go.SyncTree();
                }
            }
        }

        // Marks a root object as a prefab asset: outside the scene, its scripts never run; Instantiate makes live copies.
        public static GameObject MakePrefab(GameObject go)
        {
            go.isPrefab = true;
            go.SyncTree();
            return go;
        }

        public static void Frame(float dt)
        {
            inFrame = true;
            try
            {
                Time.Advance(dt);
                Input.BeginFrame();
                List<MonoBehaviour> scripts = LiveScripts();
                foreach (MonoBehaviour mb in scripts)
                    if (mb.onEnabled && !mb.started && !mb.destroyed) { mb.started = true; mb.Message("Start"); }
                foreach (MonoBehaviour mb in scripts)
                    if (mb.onEnabled && mb.started && !mb.destroyed) mb.Message("Update");
                Resume(false);
                Call(() => OnFrame?.Invoke());
                Resume(true);
                foreach (var p in pendingDestroy.ToList())
                    if (p.Value <= Time.time) { pendingDestroy.Remove(p); DestroyNow(p.Key); }
            }
            finally
            {
                Input.EndFrame();
                inFrame = false;
            }
            Action scene = pendingScene;
            pendingScene = null;
            scene?.Invoke();
        }

        static List<MonoBehaviour> LiveScripts()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.All())
                if (go.IsLive && go.activeInHierarchy)
                    foreach (Component c in go.components) if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        static void Resume(bool endOfFrame)
        {
            // A coroutine steps at most once a frame; one that waited for another resumes in the frame that one ends.
            bool stepped;
            do
            {
                stepped = false;
                foreach (Coroutine c in coroutines.ToList())
                    if (c.Ready(endOfFrame)) { c.Step(); stepped = !endOfFrame; }
                coroutines.RemoveAll(c => c.done);
            } while (stepped);
        }

        internal static void ScheduleDestroy(Object obj, float at) { pendingDestroy.Add(new KeyValuePair<Object, float>(obj, at)); }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                List<Transform> tree = go.transform.SelfAndDescendants().ToList();
                foreach (Transform t in tree) t.gameObject.dying = true;
                foreach (Transform t in tree)
                    foreach (Component c in t.gameObject.components.ToList()) if (c is MonoBehaviour mb) mb.Teardown();
                foreach (Transform t in tree)
                {
                    t.gameObject.destroyed = true;
                    foreach (Component c in t.gameObject.components) c.destroyed = true;
                }
                go.transform.AttachTo(null);
            }
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not allowed: " + obj.name);
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb) mb.Teardown();
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        // Runs game code as Unity runs a message: an exception is logged and kept in Errors, and play goes on.
        internal static void Call(Action action, Action onError = null)
        {
            try { action(); }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Errors.Add(inner);
                Debug.LogException(inner);
                onError?.Invoke();
            }
        }

        // Destroys every object and clears the stand-ins' statics, for tests.
        public static void Reset()
        {
            foreach (GameObject go in GameObject.All()) if (go.transform.parent == null) DestroyNow(go);
            GameObject.ForgetAll();
            coroutines.Clear();
            pendingDestroy.Clear();
            pendingScene = null;
            building = 0;
            SceneManager.Clear();
            PlayerPrefs.Clear();
            Resources.Clear();
            Time.Clear();
            UnityEngine.Input.Clear();
            OpenedUrls.Clear();
            Errors.Clear();
            OnReset?.Invoke();
        }
    }
}
