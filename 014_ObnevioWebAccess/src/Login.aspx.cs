using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IdentityModel.Services;
using System.Linq;
using System.Web;
using System.Web.Caching;
using System.Web.Script.Serialization;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Obnevio.WebAccess
{
    /// <summary>
    /// The login page's purpose is to log a user in or allow them to connect to a
    /// repository as a guest.
    /// </summary>
    public class Login : ExpiringPage
    {
        /// <summary>
        /// This parameter is used by the login dialog, as the 'Browser not
        /// Recommended' message should not be displayed under certain
        /// circumstances.
        /// </summary>
        protected string BROWSER_WARNING_DISPLAY;
        /// <summary>
        /// Set to "right" or "left" from the string table's _DIRECTION entry for the login dialog.
        /// </summary>
        protected string hDirection;
        protected string ReleaseMode = "true";

        protected HtmlTitle TitleMessage;
        protected HtmlGenericControl LoginController;

        /// <summary>
        /// Repository name /#whc00023 .
        /// </summary>
        public string RepositoryName
        {
            get;
            set;
        }

        /// <summary>
        /// All work except direction and browser warning runs only on the first GET; any exception
        /// is logged and rethrown so the request still fails.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                // These values are to be passed through the LoginDialog _direction 
                // array to be used for login.htm	
                if (Obnevio.WebAccess.Resources.StringTable.GetString("_DIRECTION") == "rtl")
                    hDirection = "right";
                else
                    hDirection = "left";

                // Compares supported browsers to the one being used, and adds
                // the "browser not recommend" warning display as needed.    
                BROWSER_WARNING_DISPLAY = IsBrowserRecommended() ? "style=\"display:none\"" : String.Empty;

                // Callbacks and postbacks skip the logout, redirect and data injection below.
                if (!Page.IsCallback && !Page.IsPostBack)
                {
                    InjectedData idata = new InjectedData();

                    // Check if a repository name was given, otherwise ""
                    RepositoryName = (Request.QueryString["db"] ?? "");
                    // restrict the possible injection things through the URL, this restricts only to known 
                    // values for the repository name
                    string repositoryNameUpper = RepositoryName.ToUpper();

                    // Log the user out of the current repository they are in once they 
                    // reach the login page.
                    WebAccessSession.LogoutSession(Page.Session.SessionID, RepositoryName);

                    // If we are in Enterprise Mode and the last connection gets closed
                    // by logging out then clear the ASP.Net Session cookie and
                    // abandon the session.  If this is not done then the session will be
                    // recreated with the next request and the L1 information will be lost.
                    // This is what allows the user to log in to Obnevio again using their
                    // windows credentials.
                    if (ConnectionManager.GetConnectionManager(Session).ConnectedRepositoryCount() == 0)
                    {
                        // The cookie is deleted before Abandon so the next request cannot reuse
                        // the old session ID.
                        HttpCookieFactory.DeleteCookie(Request, Response, HttpCookieFactory.AspNetSessionCookieName);
                        Session.Abandon();
                    }

                    // The override is kept only when SetSessionLanguage accepts it for this
                    // repository.
                    if (!string.IsNullOrEmpty(Request.QueryString["lang"]) && ConnectionManager.SetSessionLanguage(this.RepositoryName, Request.QueryString["lang"]))
                    {
                        idata.languageOverride = Request.QueryString["lang"];
                    }

                    //Checks if destURL had any inline java script prior to injecting data into aspx and display.
                    try
                    {
                        if (!String.IsNullOrEmpty(Request["destURL"]))
                        {
                            // Throws for a value that is not a valid relative URI, so absolute
                            // URLs land in the empty catch and destURL stays null.
                            Uri relativeUri = new Uri(Request["destURL"], UriKind.Relative);
                            // Also rejects control characters and protocol-relative "//" or "\\"
                            // forms that the relative URI parse accepts.
                            if (IsLocalUrl(Request["destURL"]))
                            {
                                idata.destURL = Request["destURL"];
                            }
                        }
                    }
                    catch
                    {
                    }

                    int indexCounter = 0;

                    // This is the call that caches the full license that the server has.
                    CheckLicense();
                    // Upper bound on how many repositories the list below may show.
                    int repositoriesAvailable = License.GetLicense().Databases;

                    var configuration = WAConfigHelper.GetConfiguration();

                    // Cookie sign-in is offered in every mode except Disabled.
                    idata.allowCookieAuthentication = configuration.CookieAuthenticationMode != CookieAuthenticationMode.Disabled;

                    WSFederationAuthenticationModule wsFedModule = FederatedAuthentication.WSFederationAuthenticationModule;
                    var lfds = false;
                    if (configuration.LFDSSettings != null)
                    {
                        lfds = configuration.LFDSSettings.Enabled;
                    }

                    // Single sign-on is offered only when the federation module exists and
                    // LFDSSettings is present and enabled.
                    if (wsFedModule != null && lfds)
                    {
                        idata.allowLFDSAuthentication = true;
                        idata.lfdsURL = Request.ApplicationPath + "/LFDS/Login.aspx";
                        idata.lfdsRequireSSL = configuration.LFDSSettings.RequireSSL;

                        if (configuration.LFDSSettings.UseSSO)
                        {
                            // Match is case-insensitive; an unknown name leaves the regime
                            // NotSpecified, which still redirects.
                            IRepositoryConfiguration repoConfig = configuration.GetRepositories().Where(repo => repo.RepositoryName.Equals(RepositoryName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
                            Obnevio.RepositoryAccess.LicenseRegime regime = Obnevio.RepositoryAccess.LicenseRegime.NotSpecified;
                            if (repoConfig != null)
                            {
                                regime = ConnectionManager.GetLFSLicenseType(repoConfig);
                            }

                            if (regime != Obnevio.RepositoryAccess.LicenseRegime.Enterprise)
                            {
                                // A fixed base lets a relative or null destURL resolve; only its
                                // path and query are used, so the host never reaches the redirect.
                                Uri destUri = new Uri(new Uri("https://localhost"), idata.destURL);

                                // The incoming query is kept and repo and destPage are set on it,
                                // replacing any values already there.
                                NameValueCollection destQueryParams = HttpUtility.ParseQueryString(destUri.Query);
                                destQueryParams.Set("repo", RepositoryName);
                                destQueryParams.Set("destPage", destUri.AbsolutePath);
                                Response.Redirect((idata.lfdsRequireSSL ? "https://" : "http://") + Request.Url.Host + (!Request.Url.IsDefaultPort ? ":" + Request.Url.Port : "") +
                                    idata.lfdsURL + "?" + destQueryParams.ToString());
                            }
                        }
                    }
                    else
                    {
                        idata.allowLFDSAuthentication = false;
                    }

                    idata.errorMessage = Request["error"];

                    //Contains 9030 means "Session has been terminated" error code.
                    if (string.IsNullOrEmpty(idata.errorMessage))
                    {
                        // A "msg" value is shown only when no "error" was given and it contains
                        // 9030.
                        if ((Request["msg"] ?? "").Contains("9030"))
                        {
                            idata.errorMessage = Request["msg"];
                        }
                    }

                    idata.security = ConnectionManager.GetAuthenticationSecurityMode(Request, Response);

                    // Hidden repositories still appear when named in the query string, so a direct
                    // link can reach them.
                    var visibleRepositories = configuration.GetRepositories().Where(repo => repo.IsVisible || repo.RepositoryName.Equals(RepositoryName, StringComparison.CurrentCultureIgnoreCase));
                    bool foundRepository = false;
                    var repoList = new List<RepositoryLoginInfo>();
                    foreach (var configRepo in visibleRepositories)
                    {
                        IRepositoryConfiguration repo = ConnectionManager.GetRepositoryConfiguration(configRepo.RepositoryName);
                        RepositoryLoginInfo returnRepo = new RepositoryLoginInfo
                        {
                            repository = configRepo.RepositoryName
                        };

                        if (repo.AutoLogon != null)
                            returnRepo.autoLoginProfile = new ProfileInfo(repo.AutoLogon);

                        // An exact case-insensitive match wins over the default; once found, later
                        // Default entries no longer move selectedIndex.
                        if (configRepo.RepositoryName.ToUpper() == repositoryNameUpper)
                        {
                            foundRepository = true;
                            idata.selectedIndex = indexCounter;
                        }
                        if (!foundRepository)
                        {
                            // Before a match, the last Default repository seen sets selectedIndex;
                            // if none matches or is default, it stays 0.
                            if (configRepo.Default)
                            {
                                idata.selectedIndex = indexCounter;
                            }
                        }
                        indexCounter++;
                        repoList.Add(returnRepo);
                        // Stops after the licensed count, e.g. 2 licensed of 5 visible shows the
                        // first two; a named repository past the cut stays unselected.
                        if (indexCounter >= repositoriesAvailable)
                        {
                            break;
                        }
                    }

                    // Like the block above, this uses the null-checked LFDSSettings.Enabled value.
                    idata.allowWindows = configuration.ShowWindowsAuthenticationOption && !lfds;

                    JavaScriptSerializer jsSerializer = new JavaScriptSerializer();
                    LoginContext context = new LoginContext
                    {
                        browserLocaleInfo = GetBrowserLocaleInfo(),
                        onPremisesMode = OperationMode.Mode != Mode.Cloud
                    };
                    ContextJson = jsSerializer.Serialize(context);

                    idata.repoList = repoList;
                    InjectData(idata);
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        /// <summary>
        /// Private class to ensure the login page data is serialized in the correct format.
        /// </summary>
        private class InjectedData
        {
            public List<RepositoryLoginInfo> repoList { get; set; }
            public int selectedIndex { get; set; }
            public bool allowWindows { get; set; }
            public bool allowCookieAuthentication { get; set; }
            public bool allowLFDSAuthentication { get; set; }
            public bool lfdsRequireSSL { get; set; }
            public SecurityMode security { get; set; }
            public string destURL { get; set; }
            public string lfdsURL { get; set; }
            public string errorMessage { get; set; }
            public string languageOverride { get; set; }
        }
        protected string ContextJson { get; set; }

        /// <summary>
        /// Returns false for any control character; otherwise true unless the trimmed value, with
        /// backslashes turned into slashes, starts with "//".
        /// </summary>
        private static bool IsLocalUrl(string url)
        {
            if (url.Any(char.IsControl))
            {
                return false;
            }
            string normalized = url.Trim().Replace('\\', '/');
            return !normalized.StartsWith("//", StringComparison.Ordinal);
        }

        private void InjectData(Object o)
        {
            var jsSerializer = new JavaScriptSerializer();
            if (o != null)
            {
                // The JSON goes into an attribute, so it is passed through AngularEscape before
                // being set; a null argument leaves the attribute unset.
                LoginController.Attributes["dialog-data"] = StringUtil.AngularEscape(jsSerializer.Serialize(o));
            }
        }

        /// <summary>
        /// Determines if the browser being used is recommended for WebAccess use.
        /// Returns true if it is recommended, false otherwise /#req00018 .
        /// </summary>
        protected bool IsBrowserRecommended()
        {
            return WebServerUtil.IsBrowserRecommended(Request.Browser, Request.UserAgent);
        } // IsBrowserRecommendated

        /// <summary>
        /// Any licence failure shows the fixed unregistered text instead of failing the page.
        /// </summary>
        protected string GetRegisteredCompany()
        {
            try
            {
                return License.GetLicense().RegisteredOrganization;
            }
            catch (Exception)
            {
                return "UNREGISTERED VERSION";
            }
        }

        /// <summary>
        /// Empty string when there is no expiration date or the licence cannot be read; otherwise
        /// the short date format of the current culture.
        /// </summary>
        protected string GetExpirationDate()
        {
            try
            {
                if (License.GetLicense().ExpirationDate.HasValue) { return String.Format("{0:d}", License.GetLicense().ExpirationDate.Value); }
                return "";
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
