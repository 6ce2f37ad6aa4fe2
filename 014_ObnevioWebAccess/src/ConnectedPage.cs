using App.Metrics.Timer;
using static Obnevio.WebAccess.Common.Metrics.AppMetrics;

using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UtilControls;

using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Script.Services;
using System.Web.Services;

using Web.Util.Cloud;

namespace Obnevio.WebAccess
{
    /// <summary> 
    /// Represents a page that uses either the selected or first-connected 
    /// repository's ConnectionManager.
    /// </summary>
    public class ConnectedPage: ExpiringPage
    {
        /// <summary>
        /// In cloud mode a repository name from the query string must match this pattern, or it is
        /// ignored and the default repository is used.
        /// </summary>
        private const string CLOUD_REPO_PATTERN = "^r-[0-9A-Fa-f]{8,12}$";

        private string repositoryName;

        /// <summary>
        /// Processes the QueryString and extracts values.
        /// </summary>
        protected virtual void ProcessQueryString()
        {
            // "db" wins when both parameters are present.
            var value = Request.QueryString["db"] ?? Request.QueryString["repo"];

            if (!string.IsNullOrEmpty(value))
            {
                if (CloudMode && !Regex.IsMatch(value, CLOUD_REPO_PATTERN))
                {
                    return;
                }

                // Anything from the first '#' onward is dropped, so "abc#x" selects repository
                // "abc".
                var sepIndex = value.IndexOf("#");

                // Going through the setter also clears the cached repository connection.
                RepositoryName = (sepIndex >= 0) ? value.Substring(0, sepIndex) : value;
            }
        }

        /// <summary>
        /// Falls back from the connection manager's default to the first repository in the current
        /// claims; may be null when neither has one.
        /// </summary>
        protected string getDefaultRepository()
        {
            string defaultRepo = WASession.ConnectionManager.GetDefaultRepositoryName();
            if (String.IsNullOrEmpty(defaultRepo))
            {
                defaultRepo = ClaimsReader.GetCurrentClaims().GetRepositories().FirstOrDefault();
            }

            // If there's no default repo found and the page is attempting to load the
            // ConnectionManager in Cloud Mode, it means that the user has failed to log in.
            // The user is then redirected to the Failed Login page
            if (CloudMode && string.IsNullOrEmpty(defaultRepo))
            {
                // Response.Redirect ends the request here, so the null return below is only
                // reached outside cloud mode.
                string redirect = System.Configuration.ConfigurationManager.AppSettings["FailedLoginRedirect"];
                Response.Redirect(redirect);
            }
            return defaultRepo;
        }

        /// <summary>
        /// The Repository that this page will access.
        /// </summary>
        public string RepositoryName
        {
            get
            {
                // Cached for the life of this page object; the first successful lookup fixes the
                // name until the setter runs.
                if (repositoryName != null)
                {
                    return repositoryName;
                }

                string selectedName;

                try
                {
                    // Only a repository that the session is actually logged in to is used; a
                    // failed lookup is logged and falls through to the default.
                    selectedName = WASession.ConnectionManager.GetLoggedInRepositoryName();

                    if (!String.IsNullOrEmpty(selectedName) &&
                      ConnectionManager.IsLoggedIn(selectedName, Session))
                    {
                        repositoryName = selectedName;
                        return selectedName;
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }

                var connectedName = getDefaultRepository();

                // The default is cached too, even when it is null, so a null name is looked up
                // again on the next read.
                repositoryName = connectedName;

                return connectedName;
            }
            set
            {
                // Changing the name invalidates the connection cached in m_repo so it is fetched
                // again.
                repositoryName = value;

                // clear stored connection
                m_repo = null;
            }
        }

        /// <summary>
        /// Gets the URL parameter to append when accessing a page.
        /// </summary>
        protected string GetAccountIdUrlParam()
        {
            // Starts with '&', so callers must append it after an existing query string.
            return CloudMode ? "&customerId=" + ClaimsReader.GetCurrentClaims().AccountId : "";
        }



        /// <summary>
        /// To be queried by JavaScript.
        /// </summary>
        public string RepositoryParam
        {
            get
            {
                // The name is not URL-encoded here; it relies on cloud names matching the hex
                // pattern.
                return (OperationMode.Mode == Mode.Cloud) ? string.Format("?repo={0}", RepositoryName) : "";
            }
        }

        /// <summary>
        /// To be queried by JavaScript.
        /// </summary>
        public string JavaScriptStringsUrl
        {
            get
            {
                // The version is URL-encoded because it is a free string, while the repository and
                // culture names are inserted as they are.
                return OperationMode.Mode == Mode.Cloud
                       ? string.Format("Helper/JavascriptStrings.aspx?repo={0}&lang={1}&v={2}", RepositoryName, UICultureName,
                           HttpUtility.UrlEncode(ScriptIncluder.JavaScriptVersion))
                       : string.Format("Helper/JavascriptStrings.aspx?lang={0}&v={1}", UICultureName,
                           HttpUtility.UrlEncode(ScriptIncluder.JavaScriptVersion));
            }
        }

        protected string JS_SUFFIX = ".js";

        /// <summary>
        /// Returns the full base URL, including the framework if cloud is enabled.
        /// </summary>
        public string BaseUrl
        {
            get
            {
                var cloudPattern = System.Configuration.ConfigurationManager.AppSettings["CloudUrlPattern"];
                if (cloudPattern != null)
                {
                    var regexPattern = new Regex(@"\$\{(\d+)\}");
                    cloudPattern = regexPattern.Replace(cloudPattern, "{$1}");

                    return string.Format(cloudPattern, RepositoryName) + "obnevio/";
                }

                // default: return the non-framework url, like always.
                else
                {
                    // Without a cloud pattern the URL is built from the incoming request.
                    return Request.Url.Scheme + "://" + Request.Url.Authority + Request.ApplicationPath + "/";
                }
            }
        }

        /// <summary>
        /// Tracks the connected Repository.
        /// </summary>
        WARepository m_repo;

        protected WARepository FirstLoggedInRepo
        {
            get
            {
                // A null result is not cached, so later reads try again.
                if (m_repo == null)
                {
                    WARepository repo = WASession.ConnectionManager.GetFirstLoggedInRepo();
                    if (repo != null)
                        m_repo = repo;
                }
                return m_repo;
            }
        }

        /// <summary>
        /// Tracks the time needed to render the page.
        /// </summary>
        TimerContext? m_timerContext;

        /// <summary>
        /// Updates the User's culture.
        /// </summary>
        protected override void OnPreRenderComplete(EventArgs e)
        {
            base.OnPreRenderComplete(e);
            // Runs late so that the names reflect any culture set during load, including the cloud
            // settings.
            CultureName = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
            UICultureName = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
        }

        /// <summary>
        /// When the page is Loaded, localization info is fetched from ACS and the related cookies are set.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Runs the base load first, which disables caching, before the locale work.
            base.OnLoad(e);

            // Session can be null on pages without session state; the cloud lookup needs it.
            if (HttpContext.Current.Session != null)
            {
                if (OperationMode.Mode == Mode.Cloud
                    && FeatureFlagsManager.GetFeatureFlags(ClaimsReader.GetCurrentClaims().AccountId).EnableACSGlobalizationSettings)
                {
                    SetLocaleBasedOnACSLocaleSettings();
                }
            }

            // The timer starts after the locale work and is stopped in OnUnload, so it covers
            // rendering but not the load above.
            m_timerContext = WebClientAppMetrics.Time(WebClientAppMetrics.CreateTimer(this.GetType().Name, App.Metrics.Unit.Requests, App.Metrics.TimeUnit.Milliseconds, App.Metrics.TimeUnit.Milliseconds));
        }

        /// <summary>
        /// Checks related cookies to see if the user's locale settings need to be changed and sets the connection timezone and language if necessary.
        /// </summary>
        private void SetLocaleBasedOnACSLocaleSettings()
        {
            bool languageCookieExists = Request.Cookies.AllKeys.Contains("Language");
            bool timezoneCookieExists = Request.Cookies.AllKeys.Contains("Timezone");
            bool languageSessionCookieExists = Request.Cookies.AllKeys.Contains("LangSess");
            bool sessionKeyValueHasChanged = false;
            string currentCloudSessionKey = GetSessionKeyFromClaims();

            if (languageSessionCookieExists)
            {
                // The stored key is unescaped before comparing; an empty value on either side
                // never counts as a change.
                string cachedSessionKey = Uri.UnescapeDataString(Request.Cookies.Get("LangSess").Value);
                sessionKeyValueHasChanged = !String.IsNullOrEmpty(cachedSessionKey) && !String.IsNullOrEmpty(currentCloudSessionKey) && cachedSessionKey != currentCloudSessionKey;
            }

            // The settings service is only called when a cookie is missing or the cloud session
            // changed, which avoids a remote call on every page.
            if (sessionKeyValueHasChanged || !languageCookieExists || !timezoneCookieExists)
            {
                string highestPriLanguage = Common.Util.Culture.FindDefaultLanguage(Request.UserLanguages);
                try
                {
                    AcsLocalizationSettings settings = AcsLocalizationClient.GetSettings(currentCloudSessionKey, highestPriLanguage);
                    SetGlobalizationCookies(settings.Locale, settings.Language, settings.Timezone, currentCloudSessionKey);

                    // set the civic culture now to per thread globalization, which would be the current connection's local, if it were not overwritten by the ACS settings. 
                    SetThreadGlobalization(settings.Locale, settings.Language);

                    var cc = WebAccessSession.GetSessionObject(Session).ConnectionManager;
                    // If the connection cannot take the update yet, the values are kept so that
                    // CheckConnectionLocalization can apply them later.
                    if (!UpdateConnectionLocalization(RepositoryName, settings.Locale, settings.Timezone, cc))
                    {
                        // 9.0 and lower server version (w/ WCF), the connection is possibly not set fully yet
                        // flag for an update later after the connection state is safer in OnPreRender
                        m_needsLocalizationUpdate = true;
                        m_newlocale = settings.Locale;
                        m_newtimezone = settings.Timezone;
                    }
                }
                catch (Exception ex)
                {
                    // Failure keeps the existing cookies and culture; the page still loads.
                    Logger.LogCriticalException(ex);
                }
            }
        }

        /// <summary>
        /// Sets the client language, timezone and language session cookies.
        /// </summary>
        /// <param name="locale"></param>
        /// <param name="language"></param>
        /// <param name="timezone"></param>
        /// <param name="sessionKey"></param>
        private void SetGlobalizationCookies(string locale, string language, string timezone, string sessionKey)
        {
            string lang = "c=" + locale + "|uic=" + language;
            // Each of the three cookies expires after seven days, so the settings are fetched
            // again at least weekly.
            DateTime expiration = DateTime.Now.AddDays(7);

            // set language cookie
            HttpCookie languageCookie = HttpCookieFactory.GetCookie(Request, "Language", lang, expiration, true);
            Response.Cookies.Set(languageCookie);

            // set sessionKey cookie
            HttpCookie languageSessionCookie = HttpCookieFactory.GetCookie(Request, "LangSess", sessionKey, expiration, false);
            Response.Cookies.Set(languageSessionCookie);

            // set timezone cookie
            HttpCookie timezoneCookie = HttpCookieFactory.GetCookie(Request, "Timezone", timezone, expiration, false);
            Response.Cookies.Set(timezoneCookie);

            // The session key is passed through SafeSessionKey before it is logged.
            Logger.LogMessage(Logger.LogLevel.Informational, "SetGlobalizationCookies returning Language='{0}', Timezone='{1}', LangSess='{2}'", lang, timezone, StringUtil.SafeSessionKey(sessionKey));
        }

        /// <summary>
        /// Applies the given culture and UI culture to the current thread.
        /// </summary>
        /// <param name="locale"></param>
        /// <param name="language"></param>
        private void SetThreadGlobalization(string locale, string language)
        {
            Common.Util.Culture.SetThreadCulture(locale, language);
            CultureName = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
            UICultureName = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
        }

        protected bool UpdateConnectionLocalization(string repoName, string locale, string timezone, ConnectionManager cm)
        {
            try
            {
                // A repository without a live session cannot take the updates, so the caller is
                // told to retry.
                if (cm.GetRepositoryByName(repoName, false).IsNullSession())
                {
                    return false;
                }

                // update locale
                try
                {
                    ConnectionLocale.UpdateLocale(repoName, locale, cm, System.Web.HttpContext.Current.Session);
                }
                catch (Exception e)
                {
                    Logger.LogImportantException(e);
                    return false;
                }

                // update timezone
                try
                {
                    // Uses the RepositoryName property rather than repoName; both are the same for
                    // the callers shown.
                    cm.UpdateTimeZone(timezone, RepositoryName, System.Web.HttpContext.Current.Session, false);
                }
                catch (Exception e)
                {
                    Logger.LogImportantException(e);
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                Logger.LogInformationalException(e);
                return false;
            }
        }

        protected void CheckConnectionLocalization()
        {
            // check to see if it's time to update the connection's timezone
            try
            {
                if (m_needsLocalizationUpdate)
                {
                    // The flag is cleared below even when this update fails, so each deferred
                    // update is tried once.
                    UpdateConnectionLocalization(RepositoryName, m_newlocale, m_newtimezone, WASession.ConnectionManager);
                }
            }
            catch (Exception exTimezone)
            {   // don't fail the entire call if this is the problem's source
                Logger.LogImportantException(exTimezone);
            }
            m_needsLocalizationUpdate = false;
        }

        /// <summary>
        /// Returns the session key from the Identity Model Claims
        /// </summary>
        private string GetSessionKeyFromClaims()
        {
            string sessionKeyClaimType = "http://obnevio.com/identity/claims/sessionkey";
            try
            {
                // A non-claims identity gives null here, and that exception is caught, so it
                // yields "".
                System.Security.Claims.ClaimsIdentity cIdentity = HttpContext.Current.User.Identity as System.Security.Claims.ClaimsIdentity;
                if (cIdentity.HasClaim((a) => { return a.Type == sessionKeyClaimType; }))
                {
                    return cIdentity.Claims.First((claim) =>
                    {
                        return claim.Type == sessionKeyClaimType;
                    }).Value;
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
            // don't throw exception if there are no claims or not logged in via cloud
            return "";
        }

        private bool m_needsLocalizationUpdate;
        private string m_newlocale;
        private string m_newtimezone;

        /// <summary>
        /// Disposing the timer context records the elapsed render time.
        /// </summary>
        protected override void OnUnload(EventArgs e)
        {
            if (this.m_timerContext.HasValue)
            {
                if (this.m_timerContext.HasValue)
                {
                    m_timerContext.Value.Dispose();
                }
            }

            base.OnUnload(e);
        }

        public string GetStaticResourceUrl(string relUrl)
        {
            var cdnPrefix = CDNUtil.GetCDNPath();

            var cdnEnabled = !string.IsNullOrEmpty(cdnPrefix);

            // SVG files are not served from the CDN
            if (relUrl.ToLowerInvariant().EndsWith(".svg"))
            {
                cdnEnabled = false;
            }

            // "disablecdn" in the query string overrides the CDN for this request.
            if (StringUtil.GetBooleanValue(this.Context.Request.QueryString["disablecdn"], false))
            {
                cdnEnabled = false;
            }

            if (cdnEnabled)
            {
                if (relUrl.StartsWith("/"))
                {
                    relUrl = relUrl.Substring(1);
                }

                // The CDN path is lowercased, so CDN file names must be lowercase.
                return $"{cdnPrefix}/{relUrl.ToLowerInvariant()}";
            }
            else
            {
                // Local form is "v" + version + path + repo param, e.g.
                // "v12/img/a.png?repo=r-1a2b3c4d" in cloud mode.
                return "v" + ScriptIncluder.JavaScriptVersion + relUrl + RepositoryParam;
            }
        }

        protected string dc = "true";
    }
}
