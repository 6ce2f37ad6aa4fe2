/*
 * Issues, checks and expires random security tokens kept as SecurityTokenInfo records in the
 * global web storage dictionary "PluginSecurityTokens". GenerateSecurityToken builds a token and
 * stores it on a background thread. ValidateSecurityToken and PingSecurityToken look the token up
 * and refresh its lastUsed time at most once every five minutes, and CleanupSecurityTokens drops
 * tokens unused for more than eight hours. GetSafeSecurityToken cuts a token down for logging.
 */
using System;
using System.Threading;
using System.Web;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Linq;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.WebStorage;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Record stored under each token string. lastUsed is in UTC and is the only field the methods
    /// below compare.
    /// </summary>
    [Serializable]
    class SecurityTokenInfo
    {
        public string userHost;
        public string securityToken;
        public DateTime lastUsed = DateTime.MinValue;
    }

    public class WebtoolsHelpers
    {
        public static string GenerateSecurityToken(string repoName, String safeSessionId)
        {
            // The host stays "unknown" when no request is available, because reading
            // HttpContext.Current.Request then throws and the exception is caught.
            string userHost = "unknown";

            try
            {
                userHost = System.Web.HttpContext.Current.Request.UserHostAddress;
            }
            catch (Exception ex)
            {
                Logger.LogDebugException(ex);
            }

            using (RNGCryptoServiceProvider rngCsp = new RNGCryptoServiceProvider())
            {
                // Fill the array with random bytes.
                byte[] securityKey = new byte[12];
                rngCsp.GetBytes(securityKey);

                // For example, repo "Main" and session id "ab+cdef" give "main/abc/" followed by
                // 24 lowercase hex digits from the 12 random bytes. The session id must have at
                // least four characters for Substring to succeed.
                string securityToken = String.Format("{0}/{1}/{2}", repoName.ToLower(), safeSessionId.Substring(0, 4).Replace("+", ""), BitConverter.ToString(securityKey).Replace("-", "")).ToLower();

                // Persist the token in case we end up in a round-robin situation
                Logger.LogMessage(Logger.LogLevel.Debug, "New security token '{0}' for host '{1}'", GetSafeSecurityToken(securityToken), userHost);

                // The store runs on its own thread and the token is returned right away, so a
                // lookup made immediately afterwards may not find it yet. A failed store is only
                // logged.
                ThreadWrapper t = new ThreadWrapper(
                    delegate(object unused)
                    {
                        try
                        {
                            StorageCenterHelper.GetGlobalWebStorage().GetDictionary<SecurityTokenInfo>("PluginSecurityTokens", true, WebStorageTech.Memory, WebStorageType.StorageCenter)[securityToken] = new SecurityTokenInfo() { userHost = userHost, securityToken = securityToken, lastUsed = DateTime.UtcNow };
                        }
                        catch (Exception ex)
                        {
                            Logger.LogImportantException(ex);
                        }
                    }, "PluginSecurityTokens", safeSessionId);
                t.Start();

                return securityToken;
            }

        }

        public static bool ValidateSecurityToken(string securityToken)
        {
            var securityTokens = StorageCenterHelper.GetGlobalWebStorage().GetDictionary<SecurityTokenInfo>("PluginSecurityTokens", true,WebStorageTech.Memory, WebStorageType.StorageCenter);
            SecurityTokenInfo value;
            securityTokens.TryGetValue(securityToken, out value);
            if (value == null)
                return false;
            // Refreshes at most once every five minutes, which limits writes to storage. A token
            // last used 6 minutes ago is stamped and written back; one used 3 minutes ago is left
            // alone. The entry is reassigned rather than only changed in place so the storage sees
            // the update.
            if (DateTime.UtcNow.Subtract(value.lastUsed).TotalMinutes > 5)
            {
                value.lastUsed = DateTime.UtcNow;
                securityTokens[securityToken] = value;
            }
            return true;
        }

        /// <summary>
        /// Same lookup and refresh as ValidateSecurityToken, but it returns nothing and only logs
        /// exceptions.
        /// </summary>
        public static void PingSecurityToken(string securityToken)
        {
            try
            {
                var securityTokens = StorageCenterHelper.GetGlobalWebStorage().GetDictionary<SecurityTokenInfo>("PluginSecurityTokens", true, WebStorageTech.Memory, WebStorageType.StorageCenter);
                SecurityTokenInfo value;
                securityTokens.TryGetValue(securityToken, out value);
                if (value == null)
                    return;
                if (DateTime.UtcNow.Subtract(value.lastUsed).TotalMinutes > 5)
                {
                    value.lastUsed = DateTime.UtcNow;
                    securityTokens[securityToken] = value;
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
        }

        public static void CleanupSecurityTokens()
        {
            CallTracer.GetCallTracer().TraceMethod(null);

            var securityTokens = StorageCenterHelper.GetGlobalWebStorage().GetDictionary<SecurityTokenInfo>("PluginSecurityTokens", true, WebStorageTech.Memory, WebStorageType.StorageCenter);

            int count = 0;
            // Walks a snapshot of the keys and removes entries unused for more than 8 hours. A key
            // whose read throws is removed too. In persistent storage mode each key costs an extra
            // 5 ms pause.
            foreach (var key in securityTokens.Keys.ToArray())
            {
                try
                {
                    SecurityTokenInfo value;
                    securityTokens.TryGetValue(key, out value);
                    if (value != null)
                    {
                        if (DateTime.UtcNow.Subtract(value.lastUsed).TotalHours > 8)
                        {
                            securityTokens.Remove(key);
                            ++count;
                        }
                    }
                    if (WebStorageUtil.PersistentStorageMode())
                    {
                        System.Threading.Thread.Sleep(5);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                    securityTokens.Remove(key);
                }
            }

            Logger.LogMessage(Logger.LogLevel.Debug, "Removed {0} security tokens", count);
        }

        public static string GetSafeSecurityToken(string securityToken)
        {
            // Setting a security token is a means of authenticating a user.  A client can write over any other token.  Security tokens need to have some uniqueness and complexity.  However, for the purpose of debugging, they also need to be shortened so they are easier to trace.
            if (String.IsNullOrEmpty(securityToken))
                return "<empty>";

            // A result of 0 (leading slash) or -1 (no slash) counts as invalid.
            var lastSlash = securityToken.LastIndexOf("/");
            if (lastSlash <= 0)
                return "<invalid>";

            // Keeps everything up to eight characters past the last slash. For example,
            // "main/abc/0123456789abcdef01234567" becomes "main/abc/01234567", and Math.Min keeps
            // a shorter tail whole.
            return securityToken.Substring(0, Math.Min(securityToken.Length, lastSlash + 9));
        }
    }
}
