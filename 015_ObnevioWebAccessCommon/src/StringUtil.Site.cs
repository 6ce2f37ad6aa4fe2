using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace Obnevio.WebAccess.Common
{
    public static partial class StringUtil
    {
        /// <summary>
        /// The request's method and path for logs and operation names: the query string, which
        /// can carry tokens and names, is left out. Empty without a request.
        /// </summary>
        public static string SanitizeUrlForLogging(HttpContext context)
        {
            if (context == null || context.Request == null)
            {
                return "";
            }
            return context.Request.HttpMethod + " " + context.Request.Path;
        }

        /// <summary>
        /// A name as a zip entry may hold it: forward slashes as separators, no drive or leading
        /// slash, and the characters a file name may not hold replaced by '_'.
        /// </summary>
        public static string GetSanitizedZipName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return "";
            }
            string path = name.Replace('\\', '/');
            if (path.Length > 1 && path[1] == ':')
            {
                path = path.Substring(2);
            }
            path = path.TrimStart('/');
            string[] parts = path.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = RemoveIllegalFileNameChar(parts[i]);
            }
            return string.Join("/", parts);
        }

        /// <summary>
        /// The file name of a path as a zip entry name. A name that had to be changed gets the next
        /// number of the counter before its extension, so two such names stay apart in one archive.
        /// </summary>
        public static string GetSanitizedZipName(string path, ref int counter)
        {
            string fileName = path == null ? "" : path.Substring(path.Replace('\\', '/').LastIndexOf('/') + 1);
            string sanitized = GetSanitizedZipName(fileName);
            if (sanitized.Length == 0 || !string.Equals(sanitized, fileName))
            {
                counter++;
                sanitized = Path.GetFileNameWithoutExtension(sanitized) + "_" + counter + Path.GetExtension(sanitized);
            }
            return sanitized;
        }

        /// <summary>The start of a cloud session key, enough to tell keys apart in a log without giving one away.</summary>
        public static string SafeSessionKey(string sessionKey)
        {
            return SafeSessionId(sessionKey);
        }

        /// <summary>
        /// Encrypts a credential for a settings file with this machine's data protection key; the
        /// result is base64. False (and null) when it cannot be encrypted.
        /// </summary>
        public static bool EncryptCredential(string credential, out string encrypted)
        {
            try
            {
                encrypted = Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(credential ?? ""), null, DataProtectionScope.LocalMachine));
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                encrypted = null;
                return false;
            }
        }

        /// <summary>The credential that EncryptCredential encrypted; false (and null) when the text is not one.</summary>
        public static bool DecryptCredential(string encrypted, out string credential)
        {
            try
            {
                credential = Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(encrypted ?? ""), null, DataProtectionScope.LocalMachine));
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
                credential = null;
                return false;
            }
        }

        /// <summary>
        /// JSON made safe for an attribute that the browser-side dialogs read: "{{" would start an
        /// Angular expression, so the second brace is written as the JSON escape \u007b.
        /// </summary>
        public static string AngularEscape(string json)
        {
            return json == null ? "" : json.Replace("{{", "{\\u007b");
        }

        /// <summary>A document name with its file extension: the extension is added unless the name already ends with it.</summary>
        public static string ChangeExtension(string name, string extension)
        {
            name = name ?? "";
            if (string.IsNullOrEmpty(extension))
            {
                return name;
            }
            extension = extension.TrimStart('.');
            return name.EndsWith("." + extension, StringComparison.OrdinalIgnoreCase) ? name : name + "." + extension;
        }

        public static string GetContentDispositionString(string fileName, HttpBrowserCapabilities browser)
        {
            return GetContentDispositionString(fileName, browser, false);
        }

        /// <summary>
        /// The Content-Disposition header of a download: inline (shown in the browser) or as an
        /// attachment, with the file name as plain ASCII and, when it has other characters, also
        /// as UTF-8 (RFC 6266).
        /// </summary>
        public static string GetContentDispositionString(string fileName, HttpBrowserCapabilities browser, bool inline)
        {
            fileName = fileName ?? "";
            StringBuilder ascii = new StringBuilder(fileName.Length);
            foreach (char c in fileName)
            {
                ascii.Append(c < 32 || c > 126 || c == '"' || c == '\\' ? '_' : c);
            }
            string header = string.Format("{0}; filename=\"{1}\"", inline ? "inline" : "attachment", ascii);
            if (!string.Equals(ascii.ToString(), fileName, StringComparison.Ordinal))
            {
                header += "; filename*=UTF-8''" + Uri.EscapeDataString(fileName);
            }
            return header;
        }
    }
}
