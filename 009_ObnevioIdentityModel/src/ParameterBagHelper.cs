/*
 * Reads values from a string-to-string parameter dictionary, either requiring a key or tolerating
 * its absence. EnsureParameter throws when the dictionary or the value is missing, while the two
 * getters return false or null for a null dictionary or an absent key.
 */
using System;
using System.Collections.Generic;

namespace Obnevio.IdentityModel
{
    public class ParameterBagHelper
    {
        public static void EnsureParameter(IDictionary<string, string> parameters, string key)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            // A key mapped to null counts as missing, and the exception names the key as its
            // parameter.
            if (!parameters.ContainsKey(key) || parameters[key] == null)
            {
                throw new ArgumentNullException(key);
            }
        }

        public static bool GetBoolParameter(IDictionary<string, string> parameters, string key)
        {
            if (parameters == null)
            {
                return false;
            }
            if (!parameters.ContainsKey(key))
            {
                return false;
            }
            // Only "1", "t" or "true" count as true, with letters compared ignoring case, so "yes"
            // or "0" read as false.
            return parameters[key] == "1" || parameters[key].Equals("t", StringComparison.OrdinalIgnoreCase) || parameters[key].Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public static string GetParameter(IDictionary<string, string> parameters, string key)
        {
            if (parameters == null)
            {
                return null;
            }
            if (!parameters.ContainsKey(key))
            {
                return null;
            }
            return parameters[key];
        }
    }
}
