// Stand-in for the Unity engine (UnityEngine): Time, Debug, Random, Input, Camera, Application, SystemInfo, attributes; not the real engine.
using System;
using System.IO;
using System.Linq;
using StandIns;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            time += deltaTime;
            frameCount++;
        }
        internal static void Clear() { deltaTime = time = 0; frameCount = 0; }
    }

    // Writes to standard error. The host plays a release player, so isDebugBuild is false.
    public static class Debug
    {
        public static bool isDebugBuild { get { return false; } }
        static void Write(string kind, object message) { Console.Error.WriteLine(kind + (message ?? "Null")); }
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception e) { Write("Exception: ", e); }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) { rng = new System.Random(seed); }
        // The range excludes max.
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
    }

    // Input the host sets; Down/Up answer true during exactly the frame after the change.
    public static class Input
    {
        static bool held, downPending, upPending, downNow, upNow;
        public static Vector3 mousePosition { get; set; }

        public static void SetMouse(Vector3 position, bool down)
        {
            mousePosition = position;
            if (down == held) return;
            held = down;
            if (down) downPending = true; else upPending = true;
        }

        public static bool GetMouseButton(int button) { return button == 0 && (held || downNow); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && downNow; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && upNow; }
        // A phone has no keyboard: the host presses no keys, so no key is ever released.
        public static bool GetKeyUp(string key) { return false; }

        internal static void BeginFrame() { downNow = downPending; upNow = upPending; downPending = upPending = false; }
        internal static void EndFrame() { downNow = upNow = false; }
        internal static void Clear() { held = downPending = upPending = false; EndFrame(); mousePosition = Vector3.zero; }
    }

    // Screen coordinates are world coordinates in this stand-in.
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                Camera[] all = Object.FindObjectsOfType<Camera>();
                return all.FirstOrDefault(c => c.gameObject.tag == "MainCamera") ?? all.FirstOrDefault();
            }
        }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
    }

    public static class Application
    {
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }
        public static string productName { get { return "WordCross"; } }
        public static string companyName { get { return "DefaultCompany"; } }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
            Player.OpenedUrls.Add(url);
        }
    }

    public static class SystemInfo
    {
        // Made once per device folder and kept in a file there.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Settings.DeviceFile("device-id.txt");
                if (File.Exists(file)) return File.ReadAllText(file).Trim();
                string id = Guid.NewGuid().ToString("N");
                File.WriteAllText(file, id);
                return id;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    // Components AddComponent adds first; a RectTransform requirement turns the Transform into a RectTransform.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
