using Newtonsoft.Json;
using UnityEngine;

namespace WordCross.Common
{
    /// <summary>
    /// Objects kept as JSON in PlayerPrefs.
    /// </summary>
    public static class Prefs
    {
        public static void Save(string key, object value)
        {
            PlayerPrefs.SetString(key, JsonConvert.SerializeObject(value));
        }

        /// <summary>
        /// Returns default (null for classes) when the key was never saved.
        /// </summary>
        public static T Load<T>(string key)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(PlayerPrefs.GetString(key));
        }

        public static void DeleteAll()
        {
            PlayerPrefs.DeleteAll();
        }
    }
}
