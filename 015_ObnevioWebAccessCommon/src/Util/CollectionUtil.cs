using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// Typed reads from dictionaries of loosely typed values (client options, stored objects).
    /// </summary>
    public static class CollectionUtil
    {
        /// <summary>True and the value when the key is there and its value is a T.</summary>
        public static bool TryGetValue<K, V, T>(this IDictionary<K, V> dict, K key, out T value)
        {
            V raw;
            if (dict != null && key != null && dict.TryGetValue(key, out raw) && raw is T)
            {
                value = (T)(object)raw;
                return true;
            }
            value = default(T);
            return false;
        }

        public static T GetValueOrDefault<K, V, T>(this IDictionary<K, V> dict, K key, T defaultValue)
        {
            T value;
            return TryGetValue(dict, key, out value) ? value : defaultValue;
        }

        /// <summary>True when the key holds true (a bool, or the text "true").</summary>
        public static bool IsValueSet<K, V>(this IDictionary<K, V> dict, K key)
        {
            V raw;
            if (dict == null || key == null || !dict.TryGetValue(key, out raw) || raw == null)
            {
                return false;
            }
            object value = raw;
            if (value is bool)
            {
                return (bool)value;
            }
            bool parsed;
            return bool.TryParse(value.ToString(), out parsed) && parsed;
        }
    }
}
