using System.Collections.Generic;

namespace Toybox.Commons
{
    public static class ToyboxExternTools
    {
        /// <summary>
        /// The value stored under key, or defaultValue when the key is absent.
        /// </summary>
        public static TValue GetValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> map, TKey key, TValue defaultValue = default(TValue))
        {
            TValue value;
            if (map.TryGetValue(key, out value))
            {
                return value;
            }
            return defaultValue;
        }
    }
}
