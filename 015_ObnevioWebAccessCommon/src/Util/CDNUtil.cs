using System;
using System.Linq;
using System.Configuration;
using System.Web;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// Decides whether static assets are served from the CDN. The path is built once, and a timer
    /// then checks it in the background.
    /// </summary>
    public class CDNUtil
    {
        static string s_cachedCDNPath;
        static bool s_CDNDisabled;
        static bool s_CDNValidated;
        static TimerWrapper CDNTestTimer;
        static int testCDNPathCallbackRunning;

        public static bool UsingCDN()
        {
            return !String.IsNullOrEmpty(GetCDNPath());
        }

        /// <summary>
        /// Returns the path to the web accelerator's file source, i.e. the CDN root followed by the build version
        /// </summary>
        public static string GetCDNPath()
        {
            // Once a check fails, the CDN stays off for the rest of the process; nothing in this
            // class turns it back on.
            if (s_CDNDisabled)
            {
                return "";
            }

            // Until the first check finishes, an unchecked path is returned and used.
            string cdnPath = BuildCDNPath();
            if (String.IsNullOrEmpty(cdnPath))
            {
                return cdnPath;
            }

            // The null check is not locked, so two first calls at the same time can each create a
            // timer.
            if (CDNTestTimer == null)
            {
                CDNTestTimer = new TimerWrapper(TestCDNPathCallback, null, TimeSpan.FromSeconds(0), TimeSpan.FromMinutes(30), "TestCDNPathCallback");
            }

            return cdnPath;
        }

        static string BuildCDNPath()
        {
            // An empty result is not cached, so the setting and the version file are read again on
            // every call until a path is built.
            if (s_cachedCDNPath != null)
            {
                return s_cachedCDNPath;
            }

            string cdnRoot = ConfigurationManager.AppSettings["CDN_ROOT"];
            if (String.IsNullOrEmpty(cdnRoot))
            {
                return "";
            }

            string versionPath = System.IO.Path.Combine(HttpContext.Current.Server.MapPath("~"), "WABuildVersion.txt");
            if (!System.IO.File.Exists(versionPath))
            {
                return "";
            }

            string version = System.IO.File.ReadAllText(versionPath).Trim();
            if (String.IsNullOrEmpty(version))
            {
                return "";
            }

            if (!cdnRoot.EndsWith("/"))
            {
                cdnRoot += "/";
            }
            s_cachedCDNPath = cdnRoot + version;
            return s_cachedCDNPath;
        }

        /// <summary>
        /// Runs at once and then every 30 minutes, but it does real work only until one check
        /// succeeds or fails.
        /// </summary>
        static void TestCDNPathCallback(object state)
        {
            // Prevent this function from being called re-entrantly
            if (System.Threading.Interlocked.Exchange(ref testCDNPathCallbackRunning, 1) != 0)
            {
                return;
            }

            try
            {
                // Short circuit if there is no CDN path
                string path = s_cachedCDNPath;
                if (String.IsNullOrEmpty(path))
                {
                    return;
                }

                // Once the CDN path has been validated it won't change so there is no need to test it again
                if (s_CDNValidated)
                {
                    return;
                }

                // If we haven't validated the CDN path yet send a test request
                try
                {
                    string requestUrl = path + "/assets/browse.min.css";

                    var testRequest = System.Net.WebRequest.Create(requestUrl);
                    testRequest.Timeout = 20 * 1000;

                    using (var testResponse = testRequest.GetResponse() as System.Net.HttpWebResponse)
                    {
                        string responseBody = new System.IO.StreamReader(testResponse.GetResponseStream()).ReadToEnd();
                        string contentType = "text/css";
                        // The check compares only the media type, so a value such as
                        // "text/css; charset=utf-8" is accepted.
                        if (!String.Equals((testResponse.ContentType ?? "").Split(';')[0].Trim(), contentType, StringComparison.OrdinalIgnoreCase))
                        {
                            throw new Exception(String.Format(
                                "Invalid response when validating CDN url at {0}, expected '{1}' but got '{2}'",
                                requestUrl,
                                contentType,
                                testResponse.ContentType
                                ));
                        }
                        s_CDNDisabled = false;
                        s_CDNValidated = true;
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogMessage(Logger.LogLevel.Informational, String.Format(
                        "CDN Disabled (url: {0}, error: '{1}')",
                        s_cachedCDNPath,
                        ex.Message
                        ));
                    s_CDNDisabled = true;
                }
            }
            finally
            {
                // Allow further instances of this function to run
                System.Threading.Interlocked.Exchange(ref testCDNPathCallbackRunning, 0);
            }
        }
    }
}
