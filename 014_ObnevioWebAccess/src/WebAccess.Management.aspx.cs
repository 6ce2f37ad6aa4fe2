/*
 * Renders the repository management page. OnLoad makes sure the URL has a repo parameter,
 * redirecting to add one when needed. It stops when the user is not connected and transfers to an
 * error page when the user lacks management access. It then gathers login info, management data,
 * enumeration tables, performance options and user settings, and serializes them into the JSON
 * strings ContextJson, LoginInfosJson and UserSettingsJson for the page. It also gives the
 * repository name to the CSS and script includers and picks localized date-picker script paths;
 * errors are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common.Management;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UtilControls;
using System.Web.Script.Serialization;
using Web.Util.Cloud;


namespace Obnevio.WebAccess
{
    public partial class Management : Obnevio.WebAccess.ConnectedPage
    {
        #region Fields

        protected CssIncluder CssIncluder;
        protected FontCss FontCss;
        protected CursorCss CursorCss;
        protected ScriptIncluder ScriptIncluder;
        protected ScriptIncluder ScriptIncluderManagement;
        protected ScriptIncluder ScriptIncluderDialogs;

        protected Script JQueryCalendarJS;
        protected Script JQueryCalendarPickerJS;

        /// <summary>
        /// Holds the JSON text "null" until OnLoad serializes the settings, so an early return
        /// still leaves a valid JSON value.
        /// </summary>
        private string m_userSettingsJson = "null";
        protected string LoginInfosJson = "null";

        /// <summary>
        /// Stays null unless all three CDN settings are present; it then holds a complete script
        /// tag.
        /// </summary>
        public string AppPickerScriptDeclaration = null;

        private WAUserSettings m_userSettings;

        public string RepositoryDisplayName { get; private set; }

        protected string DatePickerLanguage { get; set; }

        /// <summary>
        /// Shape of the object serialized into ContextJson; its field names become the JSON
        /// property names.
        /// </summary>
        [Serializable] 
        public class ManagementContext 
        {
            public string repository;
            public bool adminAccess;
            public string adminUser;
            public Dictionary<string, LoginInfo> loginInfos;
            public ManagementInfo managementInfo;
            public RepositoryBasicInfo repositoryBasicInfo;
            public Dictionary<string, string> domainList;
            public Dictionary<string, string> longOperationType;
            public Dictionary<string, string> licenseType;
            public Dictionary<string, string> authenticationTypeStrings;
            public Dictionary<string, string> trusteeType;
            public Dictionary<string, string> trusteeFullType;
            public Dictionary<string, string> namedUserStatus;
            public Dictionary<string, string> namedUsersDevicesType;
            public Dictionary<string, string> ldapSchemaType;
            public Dictionary<string, Dictionary<string, string>> featureRights;
            public Dictionary<string, Dictionary<string, string>> privileges;
            public Dictionary<string, Dictionary<string, string>> emailPropertyOptions;
            public ServerType serverType;
            public ManagementPerformanceOptions performanceOptions;
            public List<Obnevio.WebAccess.Resources.OCRLanguage> ocrLanguages;
            public BusinessIntelligenceInfo businessIntelligenceInfo;
            public string cdnHostPath;
            public string navBarPath;
            public string navBarVersion;
            public string acsServer;
            public string[] RwsAvailableHandlers;
            public int debugLevel;
        }

        public string ContextJson { get; private set; }
        /// <summary>
        /// This lower-case property is also copied into ContextJson as debugLevel.
        /// </summary>
        public int debugLevel { get; private set; }
        public string UserSettingsJson { get { return m_userSettingsJson; } }

        #endregion

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                Page.Title = StringTable.GetString("METADATA_MANAGEMENT");

                // When repo is missing, the db parameter names the repository if it is present;
                // otherwise RepositoryName keeps its current value. The request is then redirected
                // to the same URL with repo appended.
                if (string.IsNullOrEmpty(Request.QueryString["repo"]))
                {
                    if (!string.IsNullOrEmpty(Request.QueryString["db"]))
                        RepositoryName = Request.QueryString["db"];

                    // Any existing query key means the URL already has a "?", so "&repo=" is
                    // added; otherwise "?repo=" starts the query. For example,
                    // "Management.aspx?db=X" becomes "Management.aspx?db=X&repo=X".
                    if (Request.QueryString.Keys.Count > 0)
                        Response.Redirect(Request.Url.ToString() + "&repo=" + RepositoryName);
                    else
                        Response.Redirect(Request.Url.ToString() + "?repo=" + RepositoryName);

                }
                else
                {
                    RepositoryName = Request.QueryString["repo"];
                }

                RepositoryDisplayName = RepositoryName;
                // The whole current query is URL-encoded into destURL so that it carries the same
                // parameters.
                string destURL = Server.UrlEncode("Management.aspx" + Request.Url.Query);
                // When CheckConnected returns false, OnLoad stops without building any page data.
                if (!ConnectionManager.CheckConnected(Context, RepositoryName, "Login.aspx?destURL=" + destURL))
                    return;

                WARepository repo = WebAccessSession.GetSessionObject(Session).ConnectionManager.GetRepositoryByName(RepositoryName);
                CheckConnectionLocalization();

                // The repository's own name replaces the query value in both names; in cloud mode
                // the display name is later replaced by the basic-info repository name.
                RepositoryName = repo.Name;
                RepositoryDisplayName = repo.Name;

                if (CloudMode)
                {
                    // In cloud mode either of the two cloud roles grants access; outside cloud
                    // mode the repository's ManagementPageAccess flag decides.
                    if (!repo.HasCloudRole("SetLfPrivileges") && !repo.HasCloudRole("AccessToRepositoryManagement"))
                    {
                        Server.Transfer("~/CloudError.aspx?originalContent=" + StringTable.GetString("ACCESS_IS_DENIED"));
                    }
                }
                else if (!repo.ManagementPageAccess)
                {
                    Server.Transfer("~/Error.aspx?err=" + StringTable.GetString("ACCESS_IS_DENIED"));
                }

                if (OperationMode.Mode == Mode.Cloud)
                {
                    repo.CacheSession(HttpContext.Current);
                }

                // check for debug level
                debugLevel = WebServerUtil.GetDebugLevel();
                // A query key equal to "debuglevel" in any letter case sets level 1, whatever its
                // value. Null keys, which a value-only segment such as "?x" produces, are filtered
                // out before lowering.
                if (Request.QueryString.AllKeys.Where(key => key != null).Select(key => key.ToLowerInvariant()).ToList().Contains("debuglevel"))
                    debugLevel = 1;

                PerformanceLogger logger = new PerformanceLogger(repo);

                // RWS handlers are fetched only in cloud operation mode, and a "disablerws" key in
                // any case skips even that.
                bool skipRwsAvailableHandlersCheck = true;
                if (OperationMode.Mode == Mode.Cloud)
                {
                    skipRwsAvailableHandlersCheck = false;
                    if (Request.QueryString.AllKeys.Where(key => key != null).Select(key => key.ToLowerInvariant()).ToList().Contains("disablerws"))
                        skipRwsAvailableHandlersCheck = true;
                }

                string adminUser = ConnectionManager.CheckSystemManagerConnected(Context, repo);
                // Admin access means CheckSystemManagerConnected returned a non-empty user name,
                // which is also sent as adminUser.
                bool adminAccess = !string.IsNullOrEmpty(adminUser);
                m_userSettings = (WAUserSettings)repo.SettingsCache.GetUserSettings(repo, true);

                // Login info is fetched for this one repository and keyed by name;
                // loginInfos[repo.Name] is used below for the management info and the date-picker
                // language.
                var loginInfos = ConnectionData.GetLoginInfo(new WARepository[] { repo });
                var javaScriptSerializer = new JavaScriptSerializer();
                LoginInfosJson = javaScriptSerializer.Serialize(loginInfos);

                ManagementInfo managementInfo = MetadataManagementHelper.GetManagementInfo(repo, loginInfos[repo.Name]);

                // Outside cloud mode an empty RepositoryBasicInfo is serialized.
                RepositoryBasicInfo repositoryBasicInfo = new RepositoryBasicInfo();
                // Get repository basic info if it is a cloud rep
                if (WebAccessPage.CloudMode)
                {
                    repositoryBasicInfo = MetadataManagementHelper.GetRepositoryBasicInfo(repo);

                    ClaimsReader claimData = ClaimsReader.GetCurrentClaims();
                    repositoryBasicInfo.AccountID = claimData.AccountId;

                    RepositoryDisplayName = repositoryBasicInfo.RepositoryName; // update cloud rep display name
                }

                //update the CssIncluder with new repo name
                CssIncluder.RepoName = RepositoryName;
                FontCss.RepoName = RepositoryName;
                CursorCss.RepoName = RepositoryName;
                ScriptIncluder.RepoName = RepositoryName;
                ScriptIncluderManagement.RepoName = RepositoryName;
                ScriptIncluderDialogs.RepoName = RepositoryName;

                try
                {
                    // Failures in the cache expiration check are only logged, so the page still
                    // loads.
                    LFDSAccountCache.CheckCacheExpiration(Session.SessionID);
                }
                catch (Exception ex)
                {
                    Logger.LogImportantException(ex);
                }

                // Domains.
                var domainList = repo.Domains;

                // Enumerations
                var longOperationType = ManagementDataFormatHelper.GetLongOperationType();
                var licenseType = ManagementDataFormatHelper.GetLicenseType();
                var authenticationTypeStrings = ManagementDataFormatHelper.GetAuthenticationTypeStrings();
                var trusteeType = ManagementDataFormatHelper.GetTrusteeType();
                var trusteeFullType = ManagementDataFormatHelper.GetTrusteeFullType();
                var namedUserStatus = ManagementDataFormatHelper.GetNamedUserStatus();
                var namedUsersDevicesType = ManagementDataFormatHelper.GetNamedUsersDevicesType();
                var ldapSchemaType = ManagementDataFormatHelper.GetLdapSchemaType();
                var featureRights = ManagementDataFormatHelper.GetFeatureRights();
                var privileges = ManagementDataFormatHelper.GetPrivileges();
                // Cast from the server's license regime value.
                var serverType = (ServerType)repo.Server.LicenseRegime;
                var emailPropertyOptions = new Dictionary<string, Dictionary<string, string>>();
                emailPropertyOptions["NoneTypeOptions"] = ManagementDataFormatHelper.GetEmailPropertyOptions(EmailFieldType.None);
                emailPropertyOptions["DateTypeOptions"] = ManagementDataFormatHelper.GetEmailPropertyOptions(EmailFieldType.Date);
                emailPropertyOptions["StringTypeOptions"] = ManagementDataFormatHelper.GetEmailPropertyOptions(EmailFieldType.String);
                var ocrLanguages = OCRLocalizationUtil.GetShortOCRLanguageList();

                // Check user count here to decide on whether to allow users to get a detailed list (username & email).
                long userCount = ObnevioAccountCache.GetCachedUserCount(repo);
                ManagementPerformanceOptions performanceOptions = new ManagementPerformanceOptions();
                // With the default threshold of 500, 501 cached users turn on LimitedUserListing,
                // while 500 do not.
                if (userCount > WebServerUtil.GetRegistryInt("LFUserListingThreshold", 500))
                    performanceOptions.LimitedUserListing = true;

                string cdnHostPath = System.Configuration.ConfigurationManager.AppSettings["CdnHostPath"];
                string navBarPath = System.Configuration.ConfigurationManager.AppSettings["NavBarPath"];
                string navBarVersion = System.Configuration.ConfigurationManager.AppSettings["NavBarVersion"];

                // Must run after m_userSettings is loaded above, since GetRequiredUserSettings
                // reads its properties.
                m_userSettingsJson = javaScriptSerializer.Serialize(GetRequiredUserSettings());

                IConfiguration configuration = WAConfigHelper.GetConfiguration();
                // Stays an empty array when the check is skipped, so ContextJson always contains
                // an array for RwsAvailableHandlers.
                string[] handlers = new string[] { };
                if (!skipRwsAvailableHandlersCheck)
                {
                    // The call is timed through the performance logger under the name
                    // "GetRwsAvailableHandlers".
                    using (new CallTimer("GetRwsAvailableHandlers", logger))
                    {
                        handlers = RwsProxyHelper.GetRwsAvailableHandlers();
                    }
                }

                ContextJson = javaScriptSerializer.Serialize(new ManagementContext
                {
                    repository = RepositoryName,
                    adminAccess = adminAccess,
                    adminUser = adminUser,
                    loginInfos = loginInfos,
                    managementInfo = managementInfo,
                    repositoryBasicInfo = repositoryBasicInfo,
                    domainList = domainList,
                    longOperationType = longOperationType,
                    licenseType = licenseType,
                    authenticationTypeStrings = authenticationTypeStrings,
                    trusteeType = trusteeType,
                    trusteeFullType = trusteeFullType,
                    namedUserStatus = namedUserStatus,
                    namedUsersDevicesType = namedUsersDevicesType,
                    ldapSchemaType = ldapSchemaType,
                    featureRights = featureRights,
                    privileges = privileges,
                    emailPropertyOptions = emailPropertyOptions,
                    serverType = serverType,
                    performanceOptions = performanceOptions,
                    ocrLanguages = ocrLanguages,
                    businessIntelligenceInfo = new BusinessIntelligenceInfo(),
                    cdnHostPath = cdnHostPath,
                    navBarPath = navBarPath,
                    navBarVersion = navBarVersion,
                    acsServer = configuration.ExternalLinks.ACSServer,
                    RwsAvailableHandlers = handlers,
                    debugLevel = debugLevel
                });

                DatePickerLanguage = loginInfos[repo.Name].DatePickerLanguage;

                // With a language such as "fr", the paths become ".../jquery.calendars-fr.js" and
                // ".../jquery.calendars.picker-fr.js"; with an empty value the controls' src
                // values are left unchanged.
                if (!string.IsNullOrEmpty(DatePickerLanguage))
                {
                    JQueryCalendarJS.src = "assets/jquery-calendars-2.0.0/js/jquery.calendars-" + DatePickerLanguage + ".js";
                    JQueryCalendarPickerJS.src = "assets/jquery-calendars-2.0.0/js/jquery.calendars.picker-" + DatePickerLanguage + ".js";
                }

                if (!string.IsNullOrEmpty(cdnHostPath) && !string.IsNullOrEmpty(navBarPath) && !string.IsNullOrEmpty(navBarVersion))
                {
                    // The three settings are joined without separators: "A/" + "B/" + "C" gives
                    // "A/B/C/app-picker/appPicker.js", so the settings must carry their own
                    // slashes.
                    AppPickerScriptDeclaration = String.Format("<script src=\"{0}{1}{2}/app-picker/appPicker.js\"></script>", cdnHostPath, navBarPath, navBarVersion);
                }

            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                // Rethrown after logging, so the request still fails.
                throw;
            }
        }

        /// <summary>
        /// Returns a name-to-value map of selected user settings, read by reflection from the
        /// runtime type of m_userSettings. Each key must match a public property name, since
        /// GetProperty returns null for an unknown name and the GetValue call then throws.
        /// </summary>
        private Dictionary<string, object> GetRequiredUserSettings()
        {
            string[] keysToGet = new string[] {
                "ConfirmDeleteClassificationLevel",
                "ConfirmDeleteRedactionReason",
                "ConfirmDeleteTag",
                "ConfirmSecureTag",
                "ConfirmDeleteLink",
                "ConfirmDeleteCertificate",
                "ConfirmDisconnectSession",
                "ConfirmDeleteRecordProperties",
                "ConfirmDeleteAttribute",
                "ConfirmSaveUserInfo",
                "ConfirmDeleteAccount",
                "ConfirmDeleteProfile",
                "ConfirmDiscardListInfo",
                "ConfirmDiscardFieldInfo",
                "ConfirmDiscardSecurityInfo",
                "ConfirmDeleteField",
                "ConfirmSaveMetadataInfo",
                "ConfirmSaveAdminInfo",
                "ConfirmSaveGeneralInfo",
                "ConfirmSaveIntegrationInfo",
                "ConfirmWidthChangeInfo",
                "NotificationTimeLimit",
                "ConfirmRevokeShare",
                "QuickSearchEveryoneKeywordFlags",
            };

            Type userSettingsType = m_userSettings.GetType();

            // ToDictionary throws if the key list ever contains the same name twice.
            return keysToGet.ToDictionary(k => k, k => userSettingsType.GetProperty(k).GetValue(m_userSettings));
        }
    }
}
