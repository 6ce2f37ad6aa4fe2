/*
 * Keeps a process-wide cache of per-extension WOPI information, fetched as a JSON array from the
 * configured server's discovery endpoint, and builds helpers on it that answer extension support,
 * expose the data as JSON, issue access tokens and form preview URLs. LfWopiDiscovery holds the
 * cache in static fields. Changing BaseUrl (ignoring case) or Enabled drops the cache, after which
 * the next GetLfWopiInfos call rediscovers lazily, while Refresh rediscovers at once.
 * GetLfWopiInfos hands out cloned entries, so the cache is not changed through them. Preview URLs
 * point at WopiPreview.ashx with an encoded token in "t", which the preview handler reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Configuration;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common.LfWopi
{
    public class LfWopiInfo
    {
        public string Extension;
        public string[] Actions;
        public string AppName;

        /// <summary>
        /// Copies the Actions array as well, so a caller editing a returned entry's actions cannot
        /// alter the cached entry; a null Actions stays null.
        /// </summary>
        public LfWopiInfo Clone()
        {
            return new LfWopiInfo
            {
                Extension = this.Extension,
                Actions = this.Actions == null ? null : this.Actions.ToArray(),
                AppName = this.AppName
            };
        }
    }

    public class LfWopiDiscovery
    {
        // Cached edoc wopi infos;
        private static Dictionary<string, LfWopiInfo> s_wopiInfos = null;

        // Edoc server base url (example: http://testdomain:port/weblink)
        private static string s_baseUrl = String.Empty;
        public static string BaseUrl
        {
            get { return s_baseUrl; }
            set
            {
                // The comparison ignores case, so a value differing only in letter case replaces
                // the stored URL but keeps the cached results.
                if (!string.Equals(value, s_baseUrl, StringComparison.OrdinalIgnoreCase))
                {
                    s_wopiInfos = null;
                }
                s_baseUrl = value;
            }
        }

        // Enable wopi discovery?
        private static bool s_enabled = false;
        public static bool Enabled
        {
            get { return s_enabled; }
            set
            {
                // Only a real change clears the cache; assigning the current value keeps the
                // cached entries.
                if (value != Enabled)
                {
                    s_wopiInfos = null;
                }
                s_enabled = value;
            }
        }

        /// <summary>
        /// Unlike GetLfWopiInfos, request or parsing errors propagate to the caller here, and the
        /// cache is left as an empty dictionary.
        /// </summary>
        public static void Refresh()
        {
            s_wopiInfos = null;
            Discover(BaseUrl);
        }

        public static Dictionary<string, LfWopiInfo> GetLfWopiInfos()
        {
            // With no base URL the result is null, which callers treat as no WOPI support; this
            // check comes before the cache, so it wins even when entries are cached.
            if (string.IsNullOrEmpty(BaseUrl))
            {
                return null;
            }

            if (s_wopiInfos == null)
            {
                try
                {
                    // Discover installs an empty dictionary before any network work, so after a
                    // failure that empty dictionary stays cached and later calls return no entries
                    // without retrying until Refresh or a settings change clears it.
                    Discover(BaseUrl);
                }
                catch (Exception ex)
                {
                    Logger.LogImportantException(ex);
                }
            }

            // Each entry is cloned into a fresh dictionary that the caller may modify freely.
            return s_wopiInfos.ToDictionary(p => p.Key, p => p.Value.Clone());
        }

        private static void Discover(string url)
        {
            // Assigned first so that a disabled state, an empty URL, a null parse result or a
            // failure below all leave an empty, non-null cache, which the copy in GetLfWopiInfos
            // relies on.
            s_wopiInfos = new Dictionary<string, LfWopiInfo>();
            if (!Enabled || string.IsNullOrEmpty(url))
            {
                return;
            }

            // Trailing slashes are trimmed first, so "x/weblink/" and "x/weblink" both yield
            // "x/weblink/wopihost/discovery".
            string url_service = url.TrimEnd('/') + "/wopihost/discovery";
            var request = System.Net.WebRequest.Create(url_service);
            Logger.LogMessage(Logger.LogLevel.Informational, "LfWopiDiscovery requesting {0}", request.RequestUri.ToString());

            using (System.Net.WebResponse response = request.GetResponse())
            {
                using (var reader = new System.IO.StreamReader(response.GetResponseStream()))
                {
                    System.Web.Script.Serialization.JavaScriptSerializer ser = new System.Web.Script.Serialization.JavaScriptSerializer();
                    // The body must be a JSON array of objects whose keys match LfWopiInfo's
                    // public fields.
                    LfWopiInfo[] rows = ser.Deserialize<LfWopiInfo[]>(reader.ReadToEnd().ToString());
                    if (rows != null)
                    {
                        // Keys are the Extension values exactly as sent, and this dictionary
                        // compares them case-sensitively; a duplicate or null extension makes
                        // ToDictionary throw, leaving the empty cache in place.
                        s_wopiInfos = rows.ToDictionary(v => v.Extension, v => v);
                    }
                }
            }
            Logger.LogMessage(Logger.LogLevel.Informational, "LfWopiDiscovery complete");
        }
    }

    public class LfWopiHelper
    {
        public static bool IsSupported(string extension)
        {
            if (!string.IsNullOrEmpty(extension))
            {
                // Trim('.') strips leading and trailing dots, so ".docx" and "docx" look up the
                // same key.
                extension = extension.Trim('.');
                var wopiInfos = WAConfigHelper.GetConfiguration().LfWopiServerSettings.GetLfWopiInfos();
                // Keys are scanned with a case-insensitive comparison because the dictionary built
                // in Discover uses the default case-sensitive comparer, so "DOCX" matches a "docx"
                // entry.
                return wopiInfos != null && wopiInfos.Keys.Any(k => string.Equals(k, extension, StringComparison.OrdinalIgnoreCase));
            }
            return false;
        }

        public static string GetLfWopiServerBaseUrl()
        {
            return WAConfigHelper.GetConfiguration().LfWopiServerSettings.BaseUrl;
        }

        public static string GetWopiInfosJson()
        {
            var infos = WAConfigHelper.GetConfiguration().LfWopiServerSettings.GetLfWopiInfos();
            if (infos != null)
            {
                System.Web.Script.Serialization.JavaScriptSerializer ser = new System.Web.Script.Serialization.JavaScriptSerializer();
                return ser.Serialize(infos);
            }

            // Returns the literal text "null" rather than an empty string, so the result is valid
            // JSON either way.
            return "null";
        }

        public static string GetWopiAccessToken(HttpContext context, string repository, int docId, int version, long ttl)
        {
            WARepository repositoryHelper = ConnectionManager.GetRepositoryHelper(context.Session, repository);
            int userId = -1;
            // The out user id is discarded; the token is issued through the repository session
            // tied to the caller's web session.
            return RepositoryAccess.Entry.GetWopiAccessToken(docId, version, ttl, repositoryHelper.Session, out userId);
        }

        private static string GetWAServerBaseUrl(System.Web.HttpRequest request, string repositoryName)
        {
            // An empty CloudUrlPattern setting means on-premises: the base URL is then taken from
            // the browser's referrer, or from the request URL when there is no referrer or the
            // referrer names another host.
            string cloudUrlPattern = ConfigurationManager.AppSettings["CloudUrlPattern"];
            // When WA is running on-premises
            if (String.IsNullOrEmpty(cloudUrlPattern))
            {
                Uri referrer = null;
                // Any exception raised while reading the referrer is ignored and handled as if
                // there were no referrer.
                try
                {
                    referrer = request.UrlReferrer;
                }
                catch
                {
                }
                // The fallback to the request URL keeps a base URL from ever being built from
                // another host's referrer.
                if (referrer == null || !string.Equals(referrer.Host, request.Url.Host, StringComparison.OrdinalIgnoreCase))
                {
                    referrer = request.Url;
                }
                return String.Format("{0}://{1}", referrer.Scheme, referrer.Authority);
            }

            // when WA is running in Cloud, we gets its url from CloudUrlPattern. convert the pattern's
            // "${0}" placeholders to "{0}" so that string.Format can fill in the repository name
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"\$\{(\d+)\}");
            // For example, a pattern "a${0}b/" becomes "a{0}b/", formats to "arb/" for repository
            // "r", and the trailing slash is then trimmed to "arb".
            cloudUrlPattern = regex.Replace(cloudUrlPattern, "{$1}");
            return String.Format(cloudUrlPattern, repositoryName).TrimEnd('/');
        }

        private static string GetWAServerBaseUrlAndPath(System.Web.HttpRequest request, string repositoryName)
        {
            // Appends the request's virtual application path to the scheme-and-host base.
            return String.Format("{0}{1}", GetWAServerBaseUrl(request, repositoryName), request.ApplicationPath);
        }

        public static string GetWopiPreviewUrl(System.Web.HttpRequest request, string repository, string fileToken)
        {
            string serverPath = GetWAServerBaseUrlAndPath(request, repository);
            // The token is URL-encoded so that characters such as '+', '&' or '=' survive the
            // query string.
            return String.Format("{0}/wopi/WopiPreview.ashx?t={1}", serverPath, HttpUtility.UrlEncode(fileToken));
        }
    }
}
