// Stand-in for the Unity engine (UnityEngine): Resources, AssetBundle, TextAsset, ScriptableObject, JsonUtility and PlayerPrefs over plain files; not the real engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using StandIns;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        internal void Finish() { isDone = true; }
    }
    public class ResourceRequest : AsyncOperation { public Object asset { get; internal set; } }
    public class AssetBundleCreateRequest : AsyncOperation { public AssetBundle assetBundle { get; internal set; } }

    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] data) { this.data = data; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
        public override string ToString() { return text; }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Copier.NewInstance(type);
            so.name = type.Name;
            return so;
        }
    }

    // Reads asset files: a JSON file whose "m_Script" names a ScriptableObject class becomes that object, others load as TextAsset.
    static class AssetFiles
    {
        public static string Find(string folder, string name)
        {
            string dir = Path.Combine(folder, Path.GetDirectoryName(name) ?? "");
            if (!Directory.Exists(dir)) return null;
            string bare = Path.GetFileNameWithoutExtension(name);
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == bare || Path.GetFileName(f) == Path.GetFileName(name));
        }

        public static Object Load(string file, Type type)
        {
            if (file == null) return null;
            Object asset = null;
            if (type != typeof(TextAsset) && file.EndsWith(".json"))
            {
                string json = File.ReadAllText(file);
                JObject obj = json.TrimStart().StartsWith("{") ? JObject.Parse(json) : null;
                string script = (string)obj?["m_Script"];
                if (script != null)
                {
                    Type t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
                        .FirstOrDefault(x => x.Name == script && typeof(ScriptableObject).IsAssignableFrom(x));
                    if (t == null) { Debug.LogError("No ScriptableObject class named " + script + " for " + file); return null; }
                    ScriptableObject so = ScriptableObject.CreateInstance(t);
                    JsonUtility.FromJsonOverwrite(json, so);
                    asset = so;
                }
            }
            asset = asset ?? new TextAsset(File.ReadAllBytes(file));
            asset.name = Path.GetFileNameWithoutExtension(file);
            return type.IsInstanceOfType(asset) ? asset : null;
        }
    }

    // Reads Data/Resources/<path>.* under the application data folder.
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static void Clear() { cache.Clear(); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            string file = AssetFiles.Find(Path.Combine(Application.dataPath, "Resources"), path);
            if (file == null) return null;
            if (!cache.TryGetValue(file, out Object asset) || Object.IsNull(asset)) asset = cache[file] = AssetFiles.Load(file, typeof(Object));
            return type.IsInstanceOfType(asset) ? asset : type == typeof(TextAsset) ? AssetFiles.Load(file, type) : null;
        }
        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            // The request is finished before it is returned, so `isDone` is already true and
            // `asset` is already set. Unity's LoadAsync instead completes over later frames.
            var r = new ResourceRequest { asset = Load(path, type) };
            r.Finish();
            return r;
        }
    }

    // A bundle is a folder of asset files; "A!B" names B inside folder A.
    public class AssetBundle : Object
    {
        string folder;

        static string Resolve(string path) { int i = path.IndexOf('!'); return i < 0 ? path : Path.Combine(path.Substring(0, i), path.Substring(i + 1)); }

        public static AssetBundle LoadFromFile(string path)
        {
            string folder = Resolve(path);
            if (!Directory.Exists(folder)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            return new AssetBundle { folder = folder, name = Path.GetFileName(folder) };
        }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            // The bundle is opened and the request finished before it is returned, so `isDone` is
            // already true. Unity's LoadFromFileAsync instead completes over later frames.
            var r = new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) };
            r.Finish();
            return r;
        }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        public Object LoadAsset(string name, Type type) { return AssetFiles.Load(AssetFiles.Find(folder, Path.GetFileName(name)), type); }
    }

    // Unity's JSON: public and [SerializeField] fields only, no properties; lists are replaced, not appended.
    public static class JsonUtility
    {
        class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var list = new List<MemberInfo>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                    list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !Copier.NonSerialized(f) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(JsonIgnoreAttribute), true)));
                return list;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
            {
                JsonProperty p = base.CreateProperty(member, ms);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            return JsonConvert.DeserializeObject(json, type, settings);
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite) { JsonConvert.PopulateObject(json, objectToOverwrite, settings); }
    }

    // Kept in <DeviceFolder>/prefs.json; every change is written at once.
    public static class PlayerPrefs
    {
        static JObject data;
        static string loadedFrom;

        static JObject Data
        {
            get
            {
                string file = Settings.DeviceFile("prefs.json");
                if (data == null || loadedFrom != file)
                {
                    data = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
                    loadedFrom = file;
                }
                return data;
            }
        }
        internal static void Clear() { data = null; loadedFrom = null; }

        public static void SetString(string key, string value) { Data[key] = new JValue(value ?? ""); Save(); }
        public static string GetString(string key, string defaultValue = "") { JToken t = Data[key]; return t != null && t.Type == JTokenType.String ? (string)t : defaultValue; }
        public static bool HasKey(string key) { return Data[key] != null; }
        public static void DeleteAll() { Data.RemoveAll(); Save(); }
        public static void Save() { File.WriteAllText(loadedFrom ?? Settings.DeviceFile("prefs.json"), Data.ToString()); }
    }
}
