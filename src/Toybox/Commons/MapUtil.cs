/*
 * Each getter returns the default for a null map, a missing key or a null value, and otherwise
 * converts with Convert.
 */
using System;
using System.Collections.Generic;

namespace Toybox.Commons
{
    /// <summary>
    /// Typed reads from loosely typed maps, such as data read from the server.
    /// </summary>
    public static class MapUtil
    {
        public static bool GetBool(IDictionary<string, object> map, string key, bool defaultValue)
        {
            object value;
            if (map == null || !map.TryGetValue(key, out value) || value == null)
            {
                return defaultValue;
            }
            // A string such as "true" parses, but other text throws FormatException instead of
            // giving the default.
            return Convert.ToBoolean(value);
        }

        public static int GetInt(IDictionary<string, object> map, string key, int defaultValue)
        {
            object value;
            if (map == null || !map.TryGetValue(key, out value) || value == null)
            {
                return defaultValue;
            }
            // Doubles round to nearest even, so 2.5 gives 2; values too large throw
            // OverflowException.
            return Convert.ToInt32(value);
        }
    }
}
