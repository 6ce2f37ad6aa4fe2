using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Web;
using System.Web.Configuration;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// The request's browser and languages, and the session and logging settings the pages show.
    /// </summary>
    public static partial class WebServerUtil
    {
        /// <summary>The session time-out of the sessionState section; 20 minutes until it is read.</summary>
        public static TimeSpan ASPNetSessionTimeout { get; private set; } = TimeSpan.FromMinutes(20);

        /// <summary>Reads the session time-out from the web app's configuration (at start-up).</summary>
        public static void LoadASPNetSessionTimeout()
        {
            try
            {
                SessionStateSection section = (SessionStateSection)ConfigurationManager.GetSection("system.web/sessionState");
                if (section != null)
                {
                    ASPNetSessionTimeout = section.Timeout;
                }
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
            }
        }

        /// <summary>True unless the browser is Internet Explorer, which the pages' script no longer supports.</summary>
        public static bool IsBrowserAllowed(string browser, string userAgent, int majorVersion)
        {
            return !IsInternetExplorer(browser, userAgent);
        }

        /// <summary>The browsers the web app is made for: any but Internet Explorer.</summary>
        public static bool IsBrowserRecommended(HttpBrowserCapabilities browser, string userAgent)
        {
            return !IsInternetExplorer(browser == null ? null : browser.Browser, userAgent);
        }

        private static bool IsInternetExplorer(string browser, string userAgent)
        {
            return string.Equals(browser, "IE", StringComparison.OrdinalIgnoreCase)
                || string.Equals(browser, "InternetExplorer", StringComparison.OrdinalIgnoreCase)
                || (userAgent != null && (userAgent.Contains("MSIE ") || userAgent.Contains("Trident/")));
        }

        /// <summary>
        /// The languages the browser asks for, most wanted first (quality values dropped), each
        /// with its name in that language; tags that name no known culture are left out.
        /// </summary>
        public static Dictionary<string, object> GetLanguageList(HttpRequest request)
        {
            Dictionary<string, object> languages = new Dictionary<string, object>();
            foreach (string entry in request.UserLanguages ?? new string[0])
            {
                string tag = entry.Split(';')[0].Trim();
                try
                {
                    if (tag.Length > 0 && !languages.ContainsKey(tag))
                    {
                        languages[tag] = CultureInfo.GetCultureInfo(tag).NativeName;
                    }
                }
                catch (CultureNotFoundException)
                {
                }
            }
            return languages;
        }

        /// <summary>The trace log level of the web app's logging settings, as a number.</summary>
        public static int GetDebugLevel()
        {
            return (int)WAConfigHelper.GetConfiguration().LoggingOptions.TraceLogLevel;
        }

        /// <summary>
        /// Whether the response's headers went out already (HttpResponse.HeadersWritten, which
        /// Mono's System.Web does not have; there the response's own flag is read).
        /// </summary>
        public static bool HeadersWritten(HttpResponse response)
        {
            System.Reflection.PropertyInfo property = typeof(HttpResponse).GetProperty("HeadersWritten");
            if (property != null)
            {
                return (bool)property.GetValue(response);
            }
            System.Reflection.FieldInfo field = typeof(HttpResponse).GetField("headers_sent", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            return field != null && (bool)field.GetValue(response);
        }
    }
}
