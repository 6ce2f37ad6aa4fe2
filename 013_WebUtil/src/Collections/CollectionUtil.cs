using System;
using System.Collections.Generic;
using System.Globalization;

namespace Web.Util.Collections
{
    /// <summary>
    /// Reads typed values out of the loosely typed dictionaries that JSON requests are bound to.
    /// </summary>
    public static class CollectionUtil
    {
        /// <summary>
        /// The value of the key converted to T (a number sent as text, a whole number sent as a
        /// double, ...); false when the key is missing or its value does not convert.
        /// </summary>
        public static bool TryGetValue<T>(this IDictionary<string, object> dictionary, string key, out T value)
        {
            value = default(T);
            object raw;
            if (dictionary == null || !dictionary.TryGetValue(key, out raw))
                return false;
            if (raw == null)
                return !typeof(T).IsValueType || Nullable.GetUnderlyingType(typeof(T)) != null;
            if (raw is T)
            {
                value = (T)raw;
                return true;
            }
            try
            {
                Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                value = (T)(target.IsEnum ? Enum.ToObject(target, Convert.ToInt32(raw, CultureInfo.InvariantCulture)) : Convert.ChangeType(raw, target, CultureInfo.InvariantCulture));
                return true;
            }
            catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException)
            {
                return false;
            }
        }
    }
}
