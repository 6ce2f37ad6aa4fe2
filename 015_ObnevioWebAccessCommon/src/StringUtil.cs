using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Reading settings and request values as flags and numbers, and making strings safe for
    /// logs, file names and scripts.
    /// </summary>
    public static partial class StringUtil
    {
        private const int SAFE_ID_LENGTH = 8;

        /// <summary>True for "yes", "true" and "1" (any case, spaces ignored).</summary>
        public static bool IsYesTrueOrOne(string value)
        {
            if (value == null)
            {
                return false;
            }
            value = value.Trim();
            return value == "1" || value.Equals("yes", StringComparison.OrdinalIgnoreCase) || value.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>True for "no", "false" and "0" (any case, spaces ignored).</summary>
        public static bool IsNoFalseOrZero(string value)
        {
            if (value == null)
            {
                return false;
            }
            value = value.Trim();
            return value == "0" || value.Equals("no", StringComparison.OrdinalIgnoreCase) || value.Equals("false", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The flag a value spells, or the default when it spells none.</summary>
        public static bool GetBooleanValue(string value, bool defaultValue = false)
        {
            if (IsYesTrueOrOne(value))
            {
                return true;
            }
            if (IsNoFalseOrZero(value))
            {
                return false;
            }
            return defaultValue;
        }

        public static int GetIntValue(string value, int defaultValue)
        {
            int result;
            return int.TryParse(value, out result) ? result : defaultValue;
        }

        /// <summary>The start of a session id, enough to tell sessions apart in a log without giving the id away.</summary>
        public static string SafeSessionId(string sessionId)
        {
            if (string.IsNullOrEmpty(sessionId))
            {
                return "";
            }
            return sessionId.Length <= SAFE_ID_LENGTH ? sessionId : sessionId.Substring(0, SAFE_ID_LENGTH);
        }

        /// <summary>Hex SHA-256 of a text (UTF-8).</summary>
        public static string GenerateSHAHash(string text)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(text ?? ""));
                StringBuilder sb = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// The session key carried by the shared sign-in cookie, whose value is
        /// "key=value" pairs joined by '&amp;' (the key under "SessionKey"), or the key alone.
        /// </summary>
        public static string ExtractSessionKeyFromWAACSAuthSharedCookie(string cookieValue)
        {
            if (string.IsNullOrEmpty(cookieValue))
            {
                return "";
            }
            foreach (string part in cookieValue.Split('&'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0 && part.Substring(0, eq).Equals("SessionKey", StringComparison.OrdinalIgnoreCase))
                {
                    return Uri.UnescapeDataString(part.Substring(eq + 1));
                }
            }
            return cookieValue.IndexOf('=') < 0 ? cookieValue : "";
        }

        /// <summary>True when hash is the hex MD5 of the text (UTF-8), in any letter case.</summary>
        public static bool VerifyMD5(string text, string hash)
        {
            if (string.IsNullOrEmpty(hash))
            {
                return false;
            }
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? "")))
                {
                    sb.Append(b.ToString("x2"));
                }
                return string.Equals(sb.ToString(), hash, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>A name with the characters a file name may not hold replaced by '_'.</summary>
        public static string RemoveIllegalFileNameChar(string name)
        {
            if (name == null)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder(name.Length);
            char[] invalid = Path.GetInvalidFileNameChars();
            foreach (char c in name)
            {
                sb.Append(Array.IndexOf(invalid, c) >= 0 || c == '\\' || c == '/' || c == ':' || c == '*' || c == '?' || c == '"' || c == '<' || c == '>' || c == '|' ? '_' : c);
            }
            return sb.ToString();
        }

        /// <summary>A text made safe inside a single- or double-quoted JavaScript string.</summary>
        public static string JsEscape(string s)
        {
            if (s == null)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder(s.Length + 8);
            foreach (char c in s)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\'': sb.Append("\\'"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '<': sb.Append("\\u003c"); break;
                    case '>': sb.Append("\\u003e"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }
    }
}
