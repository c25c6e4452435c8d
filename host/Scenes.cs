// The two scenes, built in code as the Unity editor would have saved them: objects, inspector fields,
// prefabs, button bindings and animation events. Art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WordCross.Controller;
using WordCross.Dialog;
using WordCross.Model;
using WordCross.Theme;
using Object = UnityEngine.Object;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Canvas sizes each root to this and places it at (360, 640), half the width and half the
        /// height.
        /// </summary>
        public const float Width = 720, Height = 1280;
        /// <summary>
        /// persist stays null until Persistent runs. Reset clears it so that the next scene build
        /// makes the persistent objects again.
        /// </summary>
        static GameObject persist;
        static readonly List<GameObject> roots = new List<GameObject>();

        /// <summary>
        /// Reset only drops the references; it does not destroy the objects.
        /// </summary>
        public static void Reset() { persist = null; roots.Clear(); }

        // The scene's root objects (everything the game makes is parented under them).
        public static IEnumerable<GameObject> Roots() { roots.RemoveAll(r => r == null); return roots.ToArray(); }

        /// <summary>
        /// Scene index 0 is paired with Home and index 1 with Game.
        /// </summary>
        public static void Register()
        {
            SceneManager.Register(0, Home);
            SceneManager.Register(1, Game);
        }

        // ---------- building blocks ----------

        static GameObject Go(string name, Transform parent, params Type[] types)
        {
            // Every object gets a RectTransform at creation, so sizeDelta casts work and
            // Add<RectTransform> can fetch it.
            var go = new GameObject(name, typeof(RectTransform));
            // Passing false keeps the local position at zero under the parent. With a null parent
            // the object stays a root, which is how prefabs are built.
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Type t in types) go.AddComponent(t);
            return go;
        }

        static T Add<T>(string name, Transform parent, params Type[] more) where T : Component
        {
            GameObject go = Go(name, parent, more);
            // The RectTransform already exists from Go, so RectTransform and Transform are fetched
            // rather than added; any other type is added after the extra types.
            return typeof(T) == typeof(RectTransform) || typeof(T) == typeof(Transform) ? go.GetComponent<T>() : go.AddComponent<T>();
        }

        /// <summary>
        /// At returns the Transform, not the original component, so chained calls yield a
        /// Transform.
        /// </summary>
        static Transform At(this Component c, float x, float y) { c.transform.localPosition = new Vector3(x, y); return c.transform; }
        static Transform At(this GameObject c, float x, float y) { return c.transform.At(x, y); }
        static T Off<T>(this T c) where T : Component { c.gameObject.SetActive(false); return c; }

        static Text Label(string name, Transform parent, string text)
        {
            Text t = Add<Text>(name, parent);
            t.text = text;
            return t;
        }

        // A button whose click calls target.method (a persistent listener, kept by Instantiate), labelled [name].
        static Button Btn(string name, Transform parent, Object target, string method, object arg = null)
        {
            Button b = Add<Button>(name, parent, typeof(Image), typeof(Animator));
            // A null target, as for Shuffle, CloseMenu, Confirm and Claim, leaves the button
            // without a listener here.
            if (target != null) b.onClick.AddPersistentListener(target, method, arg);
            Label("Label", b.transform, "[" + name + "]");
            return b;
        }

        static GameObject Prefab(string name, params Type[] types)
        {
            return StandIns.Player.MakePrefab(Go(name, null, types));
        }

        static T Prefab<T>(string name, params Type[] more) where T : Component
        {
            GameObject go = Go(name, null, more);
            // GetComponent is tried first because T may already be one of the extra types, as with
            // the Image prefabs.
            T c = go.GetComponent<T>() ?? go.AddComponent<T>();
            StandIns.Player.MakePrefab(go);
            return c;
        }

        // Fills every still-empty inspector field (public or [SerializeField]) that holds an object: a child object
        // named after the field (a prefab when the name says so), blank sprites and clips, arrays of 13.
        static T Fill<T>(T c, int depth = 0) where T : Component
        {
            // The walk goes up the base classes until it reaches the engine's own assembly, so
            // engine fields are left alone. DeclaredOnly means each level's fields are visited
            // exactly once.
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only inspector-visible fields are handled: readonly fields, [NonSerialized]
                    // fields and private fields without [SerializeField] are skipped.
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    object v = f.GetValue(c);
                    // The check is case-insensitive and matches both spellings, so starbufPrefeb
                    // and coinPrefeb count as prefabs.
                    bool prefab = f.Name.ToLowerInvariant().Contains("prefeb") || f.Name.ToLowerInvariant().Contains("prefab");
                    if (f.FieldType.IsArray)
                    {
                        Type et = f.FieldType.GetElementType();
                        // A non-empty array is kept. A null or empty one becomes 13 new elements
                        // named after the field plus an index, for example stars0 to stars12.
                        if ((v != null && ((Array)v).Length > 0) || !Makes(et)) continue;
                        Array a = Array.CreateInstance(et, 13);
                        for (int i = 0; i < a.Length; i++) a.SetValue(Make(et, f.Name + i, c.transform, prefab, depth), i);
                        f.SetValue(c, a);
                    }
                    else if ((v == null || (v is Object o && o == null)) && Makes(f.FieldType))
                        f.SetValue(c, Make(f.FieldType, f.Name, c.transform, prefab, depth));
                }
            return c;
        }

        static bool Makes(Type t)
        {
            // Abstract types and the bare Component, Behaviour and MonoBehaviour base types are
            // refused, so fields of those types stay empty.
            return t == typeof(GameObject) || t == typeof(Sprite) || t == typeof(AudioClip)
                || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour));
        }

        static object Make(Type t, string name, Transform holder, bool prefab, int depth)
        {
            if (t == typeof(Sprite)) return new Sprite { name = name };
            if (t == typeof(AudioClip)) return new AudioClip { name = name };
            // Prefab fields get a parentless object; other fields get a child of the holder named
            // after the field.
            GameObject go = Go(name, prefab ? null : holder);
            if (t != typeof(Text)) go.AddComponent<Image>();
            if (t == typeof(GameObject) || t == typeof(Transform) || t == typeof(RectTransform))
            {
                if (prefab) StandIns.Player.MakePrefab(go);
                return t == typeof(GameObject) ? go : (object)go.transform;
            }
            // For an Image field this finds the Image added above instead of adding a second one.
            Component c = go.GetComponent(t) ?? go.AddComponent(t);
            if (c is Button) Label("Label", go.transform, "[" + name + "]");
            // Depth is capped at 3: Fill at depth 0 reaches fills at depths 1, 2 and 3, and
            // objects made at depth 3 are not filled further. UI components such as Button and
            // ScrollRect are never filled.
            if (depth < 3 && c is MonoBehaviour && !(c is UnityEngine.EventSystems.UIBehaviour)) Fill(c, depth + 1);
            if (prefab) StandIns.Player.MakePrefab(go);
            return c;
        }

        static Transform Canvas(string name)
        {
            Transform t = Add<Canvas>(name, null).transform;
            ((RectTransform)t).sizeDelta = new Vector2(Width, Height);
            // The root's centre lands at (360, 640).
            t.localPosition = new Vector3(Width / 2, Height / 2);
            roots.Add(t.gameObject);
            return t;
        }

        static void MainCamera()
        {
            // The camera is a parentless root like the canvases.
            roots.Add(Go("Main Camera", null, typeof(Camera)));
        }
    }
}
