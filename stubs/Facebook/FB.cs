// Stand-in for the Facebook SDK (Facebook.Unity): signs in as the user the users file StandIns.Settings.FacebookUsersFile names, session kept in the device folder, friends answered from that file; not the real SDK.
// Users file: {"login": "u1", "users": {"u1": {"name": "Ann", "friends": ["u2", "u3"]}, "u2": {"name": "Bob"}}}; no "login" (or no file) cancels the login.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }
    public interface IShareResult : IResult { }
    public interface IAppRequestResult : IResult { }

    class Result : ILoginResult, IGraphResult, IShareResult, IAppRequestResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }

        internal static Result Of(JObject json) => new Result
        {
            RawResult = json.ToString(Formatting.None),
            ResultDictionary = (IDictionary<string, object>)Firebase.Database.DataSnapshot.Plain(json),
        };

        internal static Result Fail(string error) => new Result { Error = error, RawResult = error };
    }

    public class AccessToken
    {
        public string UserId { get; set; }
        public string TokenString { get; set; }
        public DateTime ExpirationTime { get; set; }

        internal static string File => StandIns.Settings.DeviceFile("facebook-session.json");

        public static AccessToken CurrentAccessToken
        {
            get
            {
                if (!System.IO.File.Exists(File)) return null;
                var token = JsonConvert.DeserializeObject<AccessToken>(System.IO.File.ReadAllText(File));
                return token.ExpirationTime > DateTime.UtcNow ? token : null;
            }
        }

        // Tokens this stand-in issues are "token:" + the Facebook user id.
        internal static string UserIdOfToken(string token) =>
            token != null && token.StartsWith("token:") ? token.Substring(6) : null;
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Here onHideUnity is never called, while the real SDK calls it when its dialogs cover the
        /// game, and authResponse is ignored.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            UnityEngine.Debug.Log("[Facebook] initialized");
            onInitComplete?.Invoke();
        }

        /// <summary>
        /// Requested permissions are ignored and no login dialog appears, unlike the real SDK.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            JObject users = Users();
            string id = (string)users?["login"];
            Result result;
            if (!IsInitialized) result = Result.Fail("Facebook is not initialized");
            else if (string.IsNullOrEmpty(id))
            {
                result = Result.Of(new JObject { ["cancelled"] = true });
                result.Cancelled = true;
            }
            else
            {
                var token = new AccessToken { UserId = id, TokenString = "token:" + id, ExpirationTime = DateTime.UtcNow.AddDays(60) };
                System.IO.File.WriteAllText(AccessToken.File, JsonConvert.SerializeObject(token));
                result = Result.Of(new JObject { ["user_id"] = id, ["access_token"] = token.TokenString });
            }
            UnityEngine.Debug.Log("[Facebook] login: " + (result.Error ?? result.RawResult));
            callback?.Invoke(result);
        }

        public static void LogOut()
        {
            System.IO.File.Delete(AccessToken.File);
            UnityEngine.Debug.Log("[Facebook] logged out");
        }

        /// <summary>Answers "me/friends" (page by page: limit, after) from the users file.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            string[] parts = query.Split('?');
            string path = parts[0].Trim('/');
            // Here the after cursor is a plain friend index, where the real Graph API returns
            // opaque cursor strings; any query other than me/friends fails instead of reaching the
            // Graph API.
            var args = (parts.Length > 1 ? parts[1] : "").Split('&').Select(a => a.Split('=')).Where(a => a.Length == 2).ToDictionary(a => a[0], a => Uri.UnescapeDataString(a[1]));
            AccessToken me = AccessToken.CurrentAccessToken;
            Result result;
            if (me == null) result = Result.Fail("not logged in");
            else if (path == "me/friends")
            {
                string[] friends = Users()?["users"]?[me.UserId]?["friends"]?.ToObject<string[]>() ?? new string[0];
                int limit = args.TryGetValue("limit", out string l) ? int.Parse(l) : 25;
                int start = args.TryGetValue("after", out string a) ? int.Parse(a) : 0;
                var page = friends.Skip(start).Take(limit).Select(f => new JObject { ["id"] = f, ["name"] = NameOf(f) });
                int end = Math.Min(friends.Length, start + limit);
                var paging = new JObject { ["cursors"] = new JObject { ["after"] = end.ToString() } };
                if (end < friends.Length) paging["next"] = "me/friends?limit=" + limit + "&after=" + end;
                result = Result.Of(new JObject { ["data"] = new JArray(page), ["paging"] = paging });
            }
            else result = Result.Fail("unsupported graph query: " + query);
            UnityEngine.Debug.Log("[Facebook] API " + query + ": " + result.RawResult);
            callback?.Invoke(result);
        }

        /// <summary>
        /// Reports a post without showing a share dialog, where the real SDK lets the user post or
        /// cancel.
        /// </summary>
        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            UnityEngine.Debug.Log("[Facebook] share link " + contentURL + " '" + contentTitle + "' '" + contentDescription + "'");
            callback?.Invoke(Result.Of(new JObject { ["posted"] = true }));
        }

        /// <summary>
        /// Reports a request as sent without a dialog, and the result has no request id or
        /// recipients, which the real result carries.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            UnityEngine.Debug.Log("[Facebook] app request '" + title + "': " + message);
            callback?.Invoke(Result.Of(new JObject { ["request"] = "sent" }));
        }

        internal static string NameOf(string id) => (string)Users()?["users"]?[id]?["name"] ?? id;

        static JObject Users()
        {
            string file = StandIns.Settings.FacebookUsersFile;
            return System.IO.File.Exists(file) ? JObject.Parse(System.IO.File.ReadAllText(file)) : null;
        }
    }

    public static class Utilities
    {
        public static bool TryGetValue<T>(this IDictionary<string, object> dictionary, string key, out T value)
        {
            if (dictionary != null && dictionary.TryGetValue(key, out object o) && o is T t)
            {
                value = t;
                return true;
            }
            value = default(T);
            return false;
        }
    }
}
