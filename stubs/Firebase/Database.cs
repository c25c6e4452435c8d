// Stand-in for Firebase Realtime Database (Firebase.Database): a JSON tree kept in the server file StandIns.Settings.ServerFile; not the real service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();
        public DatabaseReference RootReference => new DatabaseReference(new string[0]);
    }

    public class DatabaseReference
    {
        static readonly object gate = new object();
        readonly string[] path;

        internal DatabaseReference(string[] path) { this.path = path; }

        public string Key => path.Length == 0 ? null : path[path.Length - 1];

        public DatabaseReference Child(string p) => new DatabaseReference(path.Concat(Split(p)).ToArray());

        internal static string[] Split(string p) => p.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

        // The whole tree is re-read before each operation, so several devices can share one file.
        static JObject Load()
        {
            string file = StandIns.Settings.ServerFile;
            return File.Exists(file) ? (JObject)Parse(File.ReadAllText(file)) : new JObject();
        }

        // Strings stay strings (no date guessing), so raw JSON reads back as written.
        internal static JToken Parse(string json) =>
            JToken.ReadFrom(new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None });

        /// <summary>
        /// The task returned here has already completed and reflects the file at the time of the
        /// call, while the real database answers asynchronously.
        /// </summary>
        public Task<DataSnapshot> GetValueAsync()
        {
            lock (gate)
            {
                return Task.FromResult(new DataSnapshot(Key, DataSnapshot.Find(Load(), path)));
            }
        }

        public Task SetRawJsonValueAsync(string json) => Write(root => Put(root, path, json == null ? null : Parse(json)));

        public Task UpdateChildrenAsync(IDictionary<string, object> values) => Write(root =>
        {
            foreach (var kv in values) Put(root, path.Concat(Split(kv.Key)).ToArray(), ToToken(kv.Value));
        });

        public Task RemoveValueAsync() => Write(root => Put(root, path, null));

        static JToken ToToken(object value) => value == null ? null : value as JToken ?? JToken.FromObject(value);

        /// <summary>
        /// Each write finishes before its task is returned, whereas real Firebase completes the
        /// task only once the server confirms the write.
        /// </summary>
        static Task Write(Action<JObject> change)
        {
            lock (gate)
            {
                JObject root = Load();
                change(root);
                string file = StandIns.Settings.ServerFile;
                string dir = Path.GetDirectoryName(Path.GetFullPath(file));
                Directory.CreateDirectory(dir);
                File.WriteAllText(file, root.ToString(Formatting.Indented));
                UnityEngine.Debug.Log("[Firebase] server written: " + file);
            }
            return Task.CompletedTask;
        }

        // A null or empty value removes the node, as Firebase does.
        static void Put(JObject root, string[] at, JToken value)
        {
            if (value != null && (value.Type == JTokenType.Null || value is JObject empty && !empty.HasValues)) value = null;
            if (at.Length == 0)
            {
                root.RemoveAll();
                if (value is JObject whole) foreach (var p in whole.Properties().ToList()) root.Add(p.Name, p.Value);
                return;
            }
            JObject node = root;
            for (int i = 0; i < at.Length - 1; i++)
            {
                if (!(node[at[i]] is JObject next))
                {
                    if (value == null) return;
                    node[at[i]] = next = new JObject();
                }
                node = next;
            }
            if (value != null)
            {
                node[at[at.Length - 1]] = value;
                return;
            }
            node.Remove(at[at.Length - 1]);
            // Parents left empty go too.
            while (node != root && !node.HasValues)
            {
                JObject parent = (JObject)node.Parent.Parent;
                node.Parent.Remove();
                node = parent;
            }
        }
    }

    public class DataSnapshot
    {
        readonly JToken token;

        internal DataSnapshot(string key, JToken token) { Key = key; this.token = token; }

        public string Key { get; }

        /// <summary>Plain objects as Firebase hands them: Dictionary, List, long, double, string, bool or null.</summary>
        public object Value => Plain(token);

        /// <summary>
        /// useExportFormat is ignored here; Firebase's export format would also carry priorities.
        /// </summary>
        public object GetValue(bool useExportFormat) => Value;

        public DataSnapshot Child(string path)
        {
            string[] at = DatabaseReference.Split(path);
            return new DataSnapshot(at.Length == 0 ? Key : at[at.Length - 1], Find(token, at));
        }

        public IEnumerable<DataSnapshot> Children =>
            token is JObject o ? o.Properties().Select(p => new DataSnapshot(p.Name, p.Value))
            : token is JArray a ? a.Select((t, i) => new DataSnapshot(i.ToString(), t))
            : Enumerable.Empty<DataSnapshot>();

        public string GetRawJsonValue() => token == null || token.Type == JTokenType.Null ? null : token.ToString(Formatting.None);

        internal static JToken Find(JToken node, string[] at)
        {
            foreach (string k in at)
            {
                if (node is JObject o) node = o[k];
                else if (node is JArray a && int.TryParse(k, out int i) && i >= 0 && i < a.Count) node = a[i];
                else return null;
            }
            return node;
        }

        internal static object Plain(JToken t)
        {
            switch (t)
            {
                case JObject o: return o.Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
                case JArray a: return a.Select(Plain).ToList();
                case JValue v when v.Type == JTokenType.Integer: return Convert.ToInt64(v.Value);
                case JValue v when v.Type == JTokenType.Float: return Convert.ToDouble(v.Value);
                case JValue v: return v.Value;
                default: return null;
            }
        }
    }
}
