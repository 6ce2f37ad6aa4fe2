/*
 * Prepares the options page for one repository by turning repository, user-setting and
 * configuration data into JSON strings that are exposed through read-only properties. OnLoad first
 * makes sure the query string carries a repo value, redirecting to add one if needed. It then
 * checks that the session is connected to that repository and stops early if not. After that it
 * loads the session's repository object and its user settings, which the private helpers below
 * read. Each JSON field is then filled in turn.
 */
using Contracts.WebAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Resources;
using WebAccessServices.HttpHandlers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Web;
using System.Web.Script.Serialization;
using ScriptIncluder = Obnevio.WebAccess.Common.UtilControls.ScriptIncluder;

namespace Obnevio.WebAccess
{
    /// <summary>
    /// Summary description for options.
    /// </summary>
    public class Options : ConnectedPage
    {
        /// <summary>
        /// Stays empty unless the user settings name a language; a null language also becomes
        /// empty.
        /// </summary>
        private string m_customLanguage = "";
        private bool m_allowChangePassword;
        private LoginInfo m_loginInfo;
        /// <summary>
        /// These JSON fields start as the text "null", which is valid JSON, so a return at the
        /// connection check still leaves parseable values behind.
        /// </summary>
        private string m_loginInfoJson = "null";
        private string m_userSettingsJson = "null";
        private string m_ocrLanguagesJson = "null";
        private string m_localizedNameOption = "null";
        private string m_ocrPrioritesJson = "null";
        private string m_dccEnabled = "null";
        private string m_outlookSettingsJson = "null";
        /// <summary>
        /// Unlike the fields above, these start empty rather than "null" and hold serialized arrays
        /// only after OnLoad reaches them.
        /// </summary>
        private string m_preloadedTemplateList = "";
        private string m_preloadedVolumeList = "";
        private bool m_allowLockdownToolsets;
        /// <summary>
        /// Set in OnLoad before GetRequiredUserSettings reads it by reflection, so that helper must
        /// not run before this is assigned.
        /// </summary>
        private WAUserSettings m_userSettings;
        private string m_toolsetSettings = "null";
        private string m_preloadedDomainList = "";

        /// <summary>
        /// Each include control is given the repository name later in OnLoad, after the connection
        /// check succeeds.
        /// </summary>
        protected CssIncluder CssIncluder;
        protected FontCss FontCss;
        protected ScriptIncluder ScriptIncluderPreReqs;
        protected ScriptIncluder ScriptIncluderOptions;
        protected ScriptIncluder ScriptIncluderDialogs;

        public string RepositoryDisplayName { get; private set; }
        public bool AllowChangePassword { get { return this.m_allowChangePassword; } }
        public string CustomLanguage { get { return this.m_customLanguage; } }
        public LoginInfo LoginInfo { get { return this.m_loginInfo; } }
        public string LoginInfoJson { get { return this.m_loginInfoJson; } }
        public string UserSettingsJson { get { return this.m_userSettingsJson; } }
        public string OcrLanguagesJson { get { return this.m_ocrLanguagesJson; } }
        public string LocalizedNameOptionJson { get { return this.m_localizedNameOption; } }
        public string OcrPrioritesJson { get { return this.m_ocrPrioritesJson; } }
        public string DccEnabled { get { return this.m_dccEnabled; } }
        public string OutlookSettingsJson { get { return this.m_outlookSettingsJson; } }
        public string TemplateListJson { get { return this.m_preloadedTemplateList; } }
        public string VolumeListJson { get { return this.m_preloadedVolumeList; } }
        public string ToolsetSettingsJson { get { return this.m_toolsetSettings; } }
        public bool AllowLockdownToolsets { get { return m_allowLockdownToolsets; } }
        /// <summary>
        /// Holds the text "true" or "false", not a bool, taken from the user's claims by
        /// HasCloudLaserApp.
        /// </summary>
        public string LaserAppEnabled { get; set; }

        public string ContextJson { get; private set; }
        public string CustomActionsJson { get; private set; }
        public string UserTabsJson { get; private set; }
        public string WebtoolsSettingsJson { get; private set; }
        public string DomainListJson { get { return this.m_preloadedDomainList; } }

        /// <summary>
        /// Starts from the server-wide level; any debuglevel key in the query string, in any case,
        /// forces it to 1 whatever its value.
        /// </summary>
        public int debugLevel { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                // With no repo parameter, the page redirects to itself with one added, taken from
                // db when present, or else from whatever RepositoryName already holds.
                if (string.IsNullOrEmpty(Request.QueryString["repo"]))
                {
                    if (!string.IsNullOrEmpty(Request.QueryString["db"]))
                    {
                        this.RepositoryName = Request.QueryString["db"];
                    }
                    // The separator depends on whether a query string exists: Options.aspx?db=Main
                    // becomes Options.aspx?db=Main&repo=Main, while a bare Options.aspx becomes
                    // Options.aspx?repo= followed by the current name.
                    if (Request.QueryString.Keys.Count > 0)
                    {
                        Response.Redirect(Request.Url.ToString() + "&repo=" + this.RepositoryName);
                    }
                    else
                    {
                        Response.Redirect(Request.Url.ToString() + "?repo=" + this.RepositoryName);
                    }
                }
                else this.RepositoryName = Request.QueryString["repo"];
                // It is still possible to get to the Options.aspx from a different repository
                // than the one being shown through the url.
                // So check here if we are connected
                string destPage = Server.UrlEncode("Options.aspx" + Request.Url.Query);
                // The current query is URL-encoded so that it travels as one destURL value in the
                // login address. CheckConnected receives that login address for when the session
                // is not connected to this repository.
                if (!ConnectionManager.CheckConnected(this.Context, this.RepositoryName, "Login.aspx?destURL=" + destPage))
                {
                    // Returning here skips all loading below, so every JSON property keeps its
                    // default.
                    return;
                }

                //Get the session object
                WebAccessSession sessionObject = WebAccessSession.GetSessionObject(Session);
                WARepository repo = sessionObject.ConnectionManager.GetRepositoryByName(this.RepositoryName, false);
                m_userSettings = repo.SettingsCache.GetUserSettings(repo, true);

                CheckConnectionLocalization();

                // RWS stays off outside cloud mode; in cloud mode it is on unless a key such as
                // DisableRws=1 appears. Keys are lowercased first, and the null-conditional
                // handles a null key.
                bool disableRWS = true;
                if (OperationMode.Mode == Mode.Cloud)
                {
                    disableRWS = false;
                    if (Request.QueryString.AllKeys.Select(key => key?.ToLowerInvariant()).ToList().Contains("disablerws"))
                    {
                        disableRWS = true;
                    }
                }

                debugLevel = WebServerUtil.GetDebugLevel();
                if (Request.QueryString.AllKeys.Select(key => key?.ToLowerInvariant()).ToList().Contains("debuglevel"))
                {
                    debugLevel = 1;
                }

                if (OperationMode.Mode == Mode.Cloud)
                {
                    // Only cloud mode caches the current HTTP context's session on the repository
                    // object.
                    repo.CacheSession(HttpContext.Current);
                }

                // Used only to time the RWS handler lookup below.
                PerformanceLogger perfLogger = new PerformanceLogger(repo);

                //Determine if the login dialog needs a change password button
                m_allowChangePassword = m_userSettings.IsObnevioAccount && ((Obnevio.RepositoryAccess.Account.GetInfo(repo.SessionAdapter.UserIdentity, repo.Session) as Obnevio.RepositoryAccess.UserInfo).CanChangePassword);
                // The call is given a one-element array, so the dictionary is expected to hold
                // exactly one entry; First throws if it is empty.
                Dictionary<string, LoginInfo> loginInfoDictionary = ConnectionData.GetLoginInfo(new WARepository[] { repo }, false);

                JavaScriptSerializer jsSerializer = new JavaScriptSerializer();

                m_loginInfo = loginInfoDictionary.Values.First();
                m_loginInfoJson = jsSerializer.Serialize(m_loginInfo);
                // Serializes the user settings listed in GetRequiredUserSettings as a JSON object
                // keyed by property name.
                m_userSettingsJson = jsSerializer.Serialize(GetRequiredUserSettings());
                m_ocrLanguagesJson = jsSerializer.Serialize(OCRLocalizationUtil.GetOCRLanguageList());
                // Serializes true when the repository has any template, field or tag properties.
                m_localizedNameOption = jsSerializer.Serialize(checkIfAnyProperties(repo));
                m_ocrPrioritesJson = jsSerializer.Serialize(GetOCRPriorities());
                m_outlookSettingsJson = jsSerializer.Serialize(GetOutlookSettings());
                m_toolsetSettings = jsSerializer.Serialize(WATools.GetToolsetSettings(repo, m_userSettings));
                // Toolset lockdown is offered only when the user holds the repository's admin
                // role.
                m_allowLockdownToolsets = repo.AdminRole;

                var configuration = WAConfigHelper.GetConfiguration();
                // Serialized separately so the page gets a JSON true or false rather than the text
                // of a .NET bool.
                m_dccEnabled = jsSerializer.Serialize(configuration.DistributedComputingClusterSettings.Enabled);

                WATemplateInfo[] preloadedTemplateList = MetadataService.GetTemplatesHelper(sessionObject, RepositoryName);
                // The template list is fetched through the metadata service using the session
                // object and repository name.
                m_preloadedTemplateList = jsSerializer.Serialize(preloadedTemplateList);

                // Only writable volumes are listed.
                List<WAVolumeInfo> preloadedVolumeList = repo.VolumeCache.GetWritableVolumeList(repo);
                m_preloadedVolumeList = jsSerializer.Serialize(preloadedVolumeList);

                // Decided from the signed-in identity's claims, not from configuration.
                LaserAppEnabled = HasCloudLaserApp(Context) ? "true" : "false";

                // Every include control gets the same repository name so that its output matches
                // the connected repository.
                CssIncluder.RepoName = RepositoryName;
                FontCss.RepoName = RepositoryName;
                ScriptIncluderPreReqs.RepoName = RepositoryName;
                ScriptIncluderOptions.RepoName = RepositoryName;
                ScriptIncluderDialogs.RepoName = RepositoryName;
                m_customLanguage = string.IsNullOrEmpty(m_userSettings.Language) ? string.Empty : m_userSettings.Language;

                bool allowManagementPage = repo.ManagementPageAccess;

                // Get available RWS handlers from cat-server
                string[] rwsAvailableHandlers = new string[] { };
                // When RWS is disabled the empty array remains and serializes as [].
                if (!disableRWS)
                {
                    // The timer records this call's duration under the given name through the
                    // performance logger.
                    using (new CallTimer("GetRwsAvailableHandlers", perfLogger))
                    {
                        rwsAvailableHandlers = RwsProxyHelper.GetRwsAvailableHandlers();
                    }
                }

                // onPremisesMode is true in every mode except Cloud; RwsAvailableHandlers is empty
                // unless the lookup above ran.
                var browseContext = new BrowseContext
                {
                    repository = RepositoryName,
                    repositoryDisplayName = repo.DisplayName,
                    onPremisesMode = OperationMode.Mode != Mode.Cloud,
                    allowManagementPage = allowManagementPage,
                    RwsAvailableHandlers = rwsAvailableHandlers,
                    acsServer = configuration.ExternalLinks.ACSServer
                };
                ContextJson = jsSerializer.Serialize(browseContext);
                CustomActionsJson = jsSerializer.Serialize(WACustomActions.GetCustomActions(repo));
                // This value already arrives as JSON from WATabs and is not passed through the
                // serializer.
                UserTabsJson = WATabs.GetTabsJson(repo, CustomTabLocation.Main, true);

                m_preloadedDomainList = jsSerializer.Serialize(repo.Domains);

                // These defaults serialize as empty strings if the plugin lookup fails before
                // assigning a location.
                var webtoolsSettings = new WebtoolsSettings
                {
                    WebtoolsInstallLocation = "",
                    WebtoolsError = ""
                };

                try
                {
                    var webtoolsInstallLocation = PluginUtil.GetPluginInstallPath(Server, Plugin.Webtools);
                    // On success a new object replaces the defaults, and WebtoolsError is left
                    // null, so the JSON carries null rather than an empty string.
                    webtoolsSettings = new WebtoolsSettings
                    {
                        WebtoolsInstallLocation = webtoolsInstallLocation
                    };
                }
                catch (Exception ex)
                {
                    // A failed plugin lookup is logged and reported through WebtoolsError instead
                    // of failing the page.
                    Logger.LogImportantException(ex);
                    webtoolsSettings.WebtoolsError = ex.Message;
                }

                WebtoolsSettingsJson = jsSerializer.Serialize(webtoolsSettings);

                // The display name is set only after every step above has succeeded.
                this.RepositoryDisplayName = repo.DisplayName;
            }
            catch (Exception ex)
            {
                // Any failure is logged and then rethrown with its original stack trace.
                Logger.LogImportantException(ex);
                throw;
            }
        }

        /// <summary>
        /// Public fields are serialized by name, so WebtoolsInstallLocation and WebtoolsError
        /// become the JSON property names.
        /// </summary>
        public class WebtoolsSettings
        {
            public string WebtoolsInstallLocation;
            public string WebtoolsError;
        }

        /// <summary>
        /// Field names become JSON property names as written, including the capitalized
        /// RwsAvailableHandlers.
        /// </summary>
        [Serializable]
        public class BrowseContext
        {
            public string repository;
            public string repositoryDisplayName;
            public bool onPremisesMode;
            public bool allowManagementPage;
            public string[] RwsAvailableHandlers;
            public string acsServer;
        }

        /// <summary>
        /// Claims of this type carry a semicolon-separated list of licensed features.
        /// </summary>
        private const string LicensedAppClaimType = "http://obnevio.com/identity/claims/catalyst/features";
        private const string LaserAppClaimValue = "LaserApp";

        /// <summary>
        /// Returns true only when the identity is a ClaimsIdentity and some claim of the feature
        /// type, split on ';', has an exact, case-sensitive LaserApp part. For example,
        /// "Forms;LaserApp" gives true, "laserapp" gives false, and an identity without claims
        /// gives false.
        /// </summary>
        private static bool HasCloudLaserApp(HttpContext context)
        {
            if (context.User.Identity is ClaimsIdentity claimsIdentity)
            {
                return claimsIdentity.Claims
                    .Where(claim => claim.Type == LicensedAppClaimType)
                    .Any(claim => claim.Value.Split(';')
                        .Contains(LaserAppClaimValue));
            }

            return false;
        }

        private Dictionary<string, object> GetRequiredUserSettings()
        {
            // Each key must match a public property name on the settings object exactly, in case
            // too, because GetProperty returns null for an unknown name and GetValue would then
            // fail. Duplicate keys would make ToDictionary throw.
            string[] keysNeeded = new string[]
            {
                "CopyAccessRightsAlongWithEntry",
                "OcrLanguageName",
                "OcrLanguageTag",
                "OcrOptimization",
                "OcrDecolumnize",
                "OcrPerformImageEnhancement",
                "OcrDeskew",
                "OcrDespeckle",
                "OcrSpeckleSize",
                "OcrRotateImage",
                "OcrRotationType",
                "OcrHorizLineRemoval",
                "OcrVertLineRemoval",
                "LockedDownPageGenerationQuality",
                "ExportIncludeRedacts",
                "ExportImageIncludeAnnotations",
                "PdfSuperCompression",
                "ExportImageConvertPdfAnnotations",
                "ExportImagePdfA",
                "JpegPdfCompressionQuality",
                "CombineAttachmentsIntoZip",
                "EmailAttachFiles",
                "EmailAttachLinkMode",
                "ApplyOptionalWatermark",
                "EmailFileFormat",
                "ExportBriefcaseImageAndText",
                "ExportBriefcaseShortcuts",
                "ExportBriefcaseEdocs",
                "ExportBriefcaseRMData",
                "ExportBriefcaseVersionHist",
                "ExportBriefcaseRedactImages",
                "ShowMetadataDialogOnImport",
                "ExtractEdocTextOnImport",
                "GeneratePagesOnPdfImport",
                "RetainEdocFileExtensions",
                "KeepPdfFileAfterImport",
                "ConvertPdfAnnotationsOnImport",
                "GeneratePageType",
                "AutoExtractTextFromOffice",
                "ImportConversionList",
                "DefaultImportTemplate",
                "DefaultImportProfile",
                "DefaultImportVolume",
                "AutonameCounter",
                "StreamMedia",
                "showLocalizedNameOnly",
                "ColumnsDifferentForEachFolder",
                "OpenInPdfViewer",
                "EdocViewBehavior",
                "TreeAutoExpand",
                "reducePaddingMetadataPane",
                "FolderBrowserCompactView",
                "SearchUseDefaultCollation",
                "SearchCollationRule",
                "SearchPartialMatches",
                "SearchIncludeRootWordVariants",
                "TypeOfFuzzySearch",
                "LastFuzzySearchType",
                "FuzzySearchErrorValue",
                "FuzzySearchAltErrorValue",
                "ImageSearchHitColor",
                "ShowContextHits",
                "LengthOfContextHitLine",
                "SearchDisplayResolveShortcuts",
                "SearchDisplayReturnLatestInLinkGroup",
                "LimitResultsForTextSearch",
                "MaxResultsForFullTextSearch",
                "ShowRankedSearchResults",
                "DefaultAnnotationState",
                "EnforceNSASuiteB",
                "LockedDownBrowseToolbar",
                "LockedDownRecordToolbar",
                "LockedDownDocViewerToolbar",
                "NotificationTimeLimit"
            };

            // Uses the runtime type, so properties declared on a derived settings class are found
            // too.
            Type userSettingsType = this.m_userSettings.GetType();
            // Builds key-to-value pairs, which the JavaScriptSerializer in OnLoad turns into a
            // JSON object with these names.
            return keysNeeded.ToDictionary(k => k, k => userSettingsType.GetProperty(k).GetValue(this.m_userSettings));
        }

        private Obnevio.WebAccess.Resources.OCRPriority[] GetOCRPriorities()
        {
            // Returns a new array holding the shared priority list.
            return Obnevio.WebAccess.Resources.OCRLocalizationUtil.Priorities.ToArray();
        }

        private OutlookSettingsMetadata GetOutlookSettings()
        {
            // A new service instance is created for each call and asked for the Outlook settings
            // metadata of the current repository.
            MetadataService ws = new MetadataService();
            return ws.GetOutlookSettingsMetadata(RepositoryName);
        }

        /// <summary>
        /// Returns false only when template, field and tag properties are all null or empty. For
        /// example, no templates, null fields and two tags give true.
        /// </summary>
        private bool checkIfAnyProperties(WARepository repo)
        {
            if (repo.TemplateProperties == null || repo.TemplateProperties.Count == 0)
            {
                if (repo.FieldProperties == null || repo.FieldProperties.Count == 0)
                {
                    if (repo.TagProperties == null || repo.TagProperties.Count == 0)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
