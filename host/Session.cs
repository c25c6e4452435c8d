// The host's session: plays the Unity player's part (scenes, frames, touches) and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WordCross.Controller;
using WordCross.Dialog;

namespace Host
{
    public static class Session
    {
        public const float Dt = 1f / 30f;
        public static float SettleLimit = 20f;

        // Starts the game as a phone would: settings, seed, scenes, scene 0, then frames until it settles.
        public static string Start(string device = null, string server = null, string fbUsers = null, int seed = 1)
        {
            Reset();
            StandIns.Settings.DeviceFolder = device;
            StandIns.Settings.ServerFile = server;
            StandIns.Settings.FacebookUsersFile = fbUsers;
            UnityEngine.Random.InitState(seed);
            Scenes.Register();
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
            Settle();
            return Screen();
        }

        static readonly Dictionary<FieldInfo, object> firstValues = new Dictionary<FieldInfo, object>();

        // Unity reloads its domain between runs: every object goes and every static is set again.
        public static void Reset()
        {
            StandIns.Player.Reset();
            foreach (Type t in typeof(MainController).Assembly.GetTypes())
            {
                if (t.ContainsGenericParameters || t.Name.StartsWith("<") || t.IsEnum || t.IsInterface) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    // A type initializer runs once per process: plain values (numbers, strings, arrays) get back the value first seen, objects null.
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, firstValues.TryGetValue(f, out object v) ? v
                        : firstValues[f] = f.FieldType.IsValueType || f.FieldType.IsArray || f.FieldType == typeof(string) ? f.GetValue(null) : null);
            }
            Scenes.Reset();
        }

        // One command; returns the screen printed after it.
        public static string Run(string line)
        {
            string[] a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) return Screen();
            string arg = a.Length > 1 ? a[1] : "";
            int errors = StandIns.Player.Errors.Count;
            string head = "";
            try
            {
                switch (a[0].ToLowerInvariant())
                {
                    case "swipe": Swipe(arg); break;
                    case "tap": Tap(arg); break;
                    case "drag": Drag(arg, float.Parse(a[2], CultureInfo.InvariantCulture)); break;
                    case "wait": Frames(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                    case "screen": break;
                    case "tree": foreach (GameObject g in Scenes.Roots()) Dump(g.transform, ""); break;
                    default: return "unknown command: " + a[0] + "\n";
                }
            }
            catch (Exception e) { head = e is HostError ? "error: " + e.Message + "\n" : "exception: " + e.GetType().Name + ": " + e.Message + "\n"; }
            Settle();
            var sb = new StringBuilder(head);
            foreach (Exception e in StandIns.Player.Errors.Skip(errors)) sb.Append("exception: ").Append(e.GetType().Name).Append(": ").Append(e.Message).Append('\n');
            return sb + Screen();
        }

        class HostError : Exception { public HostError(string m) : base(m) { } }

        public static void Frames(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += Dt) StandIns.Player.Frame(Dt);
        }

        // Runs frames until no coroutine or tween is running (bounded in game time).
        public static void Settle()
        {
            StandIns.Player.Frame(Dt);
            for (float t = 0; StandIns.Player.Busy && t < SettleLimit; t += Dt) StandIns.Player.Frame(Dt);
            // Work on other threads (the config load's tasks) runs on the wall clock: still busy, wait for it up to 5 s more.
            for (var clock = System.Diagnostics.Stopwatch.StartNew(); StandIns.Player.Busy && clock.ElapsedMilliseconds < 5000; System.Threading.Thread.Sleep(1)) StandIns.Player.Frame(Dt);
            StandIns.Player.Frame(Dt);
        }

        // Drags across the wheel's letters in the word's order: down on the first, over each, up.
        public static void Swipe(string word)
        {
            Pan pan = Pan.instance;
            if (pan == null || !pan.gameObject.activeInHierarchy) throw new HostError("no letter wheel");
            var letters = (PanLetter[])typeof(Pan).GetField("_Letters", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pan);
            string str = (string)typeof(Pan).GetField("_LetterStr", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pan);
            var used = new HashSet<int>();
            var points = new List<Vector3>();
            foreach (char ch in word.ToUpperInvariant())
            {
                int i = Enumerable.Range(0, str.Length).FirstOrDefault(k => !used.Contains(k) && char.ToUpperInvariant(str[k]) == ch, -1);
                if (i < 0) throw new HostError("no letter " + ch + " on the wheel (" + str + ")");
                used.Add(i);
                points.Add(letters[i].transform.position);
            }
            for (int k = 0; k < points.Count; k++)
            {
                Input.SetMouse(points[k], true);
                StandIns.Player.Frame(Dt);
            }
            Input.SetMouse(points[points.Count - 1], false);
            StandIns.Player.Frame(Dt);
        }

        // Clicks the active Button on the object of that name (dialogs first); NAME#n takes the n-th match.
        public static void Tap(string name)
        {
            GameObject go = Find(name, o => o.GetComponent<Button>() != null && o.GetComponent<Button>().isActiveAndEnabled);
            if (go == null) throw new HostError("nothing to tap named " + name);
            go.GetComponent<Button>().onClick.Invoke();
        }

        // Scrolls a ScrollRect's content by dx and ends the drag on the object.
        public static void Drag(string name, float dx)
        {
            GameObject go = Find(name, o => o.GetComponent<IEndDragHandler>() != null);
            if (go == null) throw new HostError("nothing to drag named " + name);
            ScrollRect sr = go.GetComponent<ScrollRect>();
            if (sr != null && sr.content != null) sr.content.anchoredPosition += new Vector2(dx, 0);
            StandIns.Player.Frame(Dt);
            foreach (IEndDragHandler h in go.GetComponents<IEndDragHandler>()) h.OnEndDrag(new PointerEventData());
        }

        public static GameObject Find(string name, Func<GameObject, bool> ok = null)
        {
            int n = 0, hash = name.LastIndexOf('#');
            if (hash > 0) { n = int.Parse(name.Substring(hash + 1)); name = name.Substring(0, hash); }
            foreach (GameObject go in Active())
                if ((go.name == name || go.name == name + "(Clone)" || Path(go).EndsWith("/" + name)) && (ok == null || ok(go)) && n-- == 0)
                    return go;
            return null;
        }

        // Active objects, depth first: the open dialog's first, then every root in order.
        public static IEnumerable<GameObject> Active()
        {
            var roots = new List<GameObject>();
            Dialog d = DialogController.instance != null ? DialogController.instance.current : null;
            if (d != null) roots.Add(d.gameObject);
            roots.AddRange(Scenes.Roots());
            var seen = new HashSet<GameObject>();
            foreach (GameObject r in roots)
                foreach (GameObject go in Walk(r.transform))
                    if (seen.Add(go)) yield return go;
        }

        // Skips what shows nothing: inactive, scaled to zero, faded out, or off the screen (screen = world).
        static IEnumerable<GameObject> Walk(Transform t)
        {
            Vector3 s = t.localScale, p = t.position;
            CanvasGroup g = t.GetComponent<CanvasGroup>();
            if (!t.gameObject.activeInHierarchy || s.x == 0 || s.y == 0 || (g != null && g.alpha == 0)) yield break;
            if (p.x >= -1 && p.y >= -1 && p.x <= Scenes.Width + 1 && p.y <= Scenes.Height + 1) yield return t.gameObject;
            for (int i = 0; i < t.childCount; i++)
                foreach (GameObject go in Walk(t.GetChild(i))) yield return go;
        }

        // The object tree with active state, position and scale, on standard error.
        static void Dump(Transform t, string ind) { Console.Error.WriteLine(ind + t.name + " act=" + t.gameObject.activeSelf + " pos=" + t.position + " scale=" + t.localScale); for (int i = 0; i < t.childCount; i++) Dump(t.GetChild(i), ind + "  "); }

        public static string Path(GameObject go)
        {
            string p = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
            return p;
        }

        // The word grid, a line a row: a shown letter, _ for a hidden cell, . for no cell.
        static void Board(StringBuilder sb)
        {
            WordRegion region = WordRegion.instance;
            if (region == null || !region.gameObject.activeInHierarchy) return;
            BindingFlags bf = BindingFlags.Instance | BindingFlags.NonPublic;
            var cells = (Cell[])typeof(WordRegion).GetField("cells", bf).GetValue(region);
            int cols = (int)typeof(WordRegion).GetField("_Col", bf).GetValue(region);
            if (cells == null || cols == 0) return;
            for (int i = 0; i < cells.Length; i++)
            {
                Cell c = cells[i];
                sb.Append(i % cols == 0 ? "board: " : " ").Append(c == null ? "." : c.letterText.gameObject.activeSelf ? c.letterText.text : c.starbuf != null ? "*" : "_");
                if (i % cols == cols - 1) sb.Append('\n');
            }
        }

        // Every active object that shows text, as `path: text`, then the open dialog.
        public static string Screen()
        {
            var sb = new StringBuilder();
            foreach (GameObject go in Active())
            {
                string s = null;
                Text tx = go.GetComponent<Text>();
                if (tx != null && tx.enabled && tx.color.a > 0) s = tx.text;
                TextMesh tm = go.GetComponent<TextMesh>();
                if (tm != null) s = tm.text;
                if (!string.IsNullOrEmpty(s)) sb.Append(Path(go)).Append(": ").Append(s.Replace("\n", "\\n")).Append('\n');
            }
            Board(sb);
            Dialog d = DialogController.instance != null ? DialogController.instance.current : null;
            sb.Append("dialog: ").Append(d != null ? d.dialogType.ToString() : "none").Append('\n');
            return sb.ToString();
        }
    }
}
