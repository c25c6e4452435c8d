// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are builders the host registers; not the real engine.
using System;
using System.Collections.Generic;
using StandIns;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }

    public struct Scene { }

    public static class SceneManager
    {
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // The host registers how each scene's objects are built.
        public static void Register(int index, Action builder) { scenes[index] = builder; }

        // Inside a frame the load happens when the frame ends, as in Unity; outside one, at once.
        public static void LoadScene(int index)
        {
            if (Player.InFrame) Player.pendingScene = () => Load(index);
            else Load(index);
        }

        static void Load(int index)
        {
            if (!scenes.TryGetValue(index, out Action build)) { Debug.LogError("Scene " + index + " couldn't be loaded because it has not been registered"); return; }
            foreach (GameObject go in GameObject.All())
                if (go.transform.parent == null && !go.dontDestroyOnLoad && !go.isPrefab) Player.DestroyNow(go);
            Player.Build(build);
            Player.Call(() => sceneLoaded?.Invoke(new Scene(), LoadSceneMode.Single));
        }

        internal static void Clear()
        {
            scenes.Clear();
            sceneLoaded = null;
        }
    }
}
