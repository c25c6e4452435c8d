// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are builders the host registers; not the real engine.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIns;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public Scene(int buildIndex, string name) { this.buildIndex = buildIndex; this.name = name; }
        public int buildIndex { get; }
        public string name { get; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        static Scene active = new Scene(-1, null);

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // The host registers how each scene's objects are built.
        public static void Register(int index, Action builder, string name = null)
        {
            scenes[index] = new KeyValuePair<string, Action>(name ?? "Scene" + index, builder);
        }

        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            int index = scenes.Where(s => s.Value.Key == name).Select(s => s.Key).DefaultIfEmpty(-1).First();
            if (index < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered"); return; }
            LoadScene(index, mode);
        }

        // Inside a frame the load happens when the frame ends, as in Unity; outside one, at once.
        public static void LoadScene(int index, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (Player.InFrame) Player.pendingScene = () => Load(index, mode);
            else Load(index, mode);
        }

        static void Load(int index, LoadSceneMode mode)
        {
            if (!scenes.TryGetValue(index, out var scene)) { Debug.LogError("Scene " + index + " couldn't be loaded because it has not been registered"); return; }
            if (mode == LoadSceneMode.Single)
                foreach (GameObject go in GameObject.All())
                    if (go.transform.parent == null && !go.dontDestroyOnLoad && !go.isPrefab) Player.DestroyNow(go);
            active = new Scene(index, scene.Key);
            Player.Build(scene.Value);
            Player.Call(() => sceneLoaded?.Invoke(active, mode));
        }

        internal static void Clear()
        {
            scenes.Clear();
            active = new Scene(-1, null);
            sceneLoaded = null;
        }
    }
}
