/*
 * Builds the document viewer page for one repository entry. It reads the entry id from several
 * query-string aliases, loads the document's metadata, page cache, user settings and security, and
 * serializes everything the browser script needs into JSON strings that the page markup emits.
 * OnLoad checks the id and maps known exceptions to error-page transfers, while OnLoadHelper does
 * the work and calls itself again when the entry turns out to be a shortcut. URLs that carry a
 * page number or search parameters are redirected so those values move into the URL fragment.
 * Optional preloading, controlled by registry values cached in static fields and a "preload" query
 * flag, fills extra dictionaries that are dropped and re-serialized if the final JSON exceeds the
 * serializer's length limit.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using Contracts.WebAccess;
using Obnevio.RepositoryAccess;
using System.Web.Script.Serialization;
using Obnevio.WebAccess.Common.Security;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.WebStorage;
using Obnevio.WebAccess.Common.UserSettings;
using System.Configuration;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Wopi;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common.Imaging;
using Web.Util.Cloud;

using DocValue = System.Collections.Generic.KeyValuePair<string, string>;
using WebAccessServices.HttpHandlers;


namespace Obnevio.WebAccess
{
    public class DocView : ConnectedPage
    {
        /// <summary>
        /// Stays null unless the CDN host path, nav bar path and nav bar version app settings are
        /// all non-empty; OnLoadHelper then stores a complete script tag here.
        /// </summary>
        public string AppPickerScriptDeclaration;

        /// <summary>
        /// These markup controls each receive the repository name in OnLoadHelper before the page
        /// renders.
        /// </summary>
        protected Common.UtilControls.CssIncluder CssIncluder;
        protected Common.UtilControls.CssIncluder CssIncluder2;
        protected Common.UtilControls.LocalizedCssIncluder CssIncluder3;
        protected Common.UtilControls.FontCss FontCss;
        protected Common.UtilControls.CursorCss CursorCss;
        protected Common.UtilControls.ScriptIncluder ScriptIncluder;
        protected Common.UtilControls.Script JQueryCalendarJS;
        protected Common.UtilControls.Script JQueryCalendarPickerJS;
        protected Common.UtilControls.ScriptIncluder ScriptIncluderDocView;
        protected Common.UtilControls.ScriptIncluder ScriptIncluderDialog;

        /// <summary>
        /// Space-separated browser marker: empty for browsers not detected as IE, "ie" for IE or
        /// any user agent with the Trident/7.0 token, and "ie ie9" for IE with a major version
        /// below 10.
        /// </summary>
        private string m_browserType = "";
        public string BrowserType
        {
            get { return m_browserType; }
        }

        /// <summary>
        /// Defaults to an empty JSON object so the page still emits valid JSON if OnLoadHelper
        /// returns before the user settings are serialized.
        /// </summary>
        private string m_settingsJson = "{}";
        public string SettingsJson
        {
            get { return m_settingsJson; }
        }

        /// <summary>
        /// Looked up through PluginUtil on every access; nothing is cached here.
        /// </summary>
        public string AvailableOfficePluginVersion
        {
            get { return PluginUtil.GetPluginVersion(Server, Plugin.OfficePlugin); }
        }

        /// <summary>
        /// The JSON string properties below are filled near the end of OnLoadHelper, after
        /// preloading and security checks have run.
        /// </summary>
        protected string DocViewerToolsetJson { get; set; }

        protected string CustomActionsJson { get; private set; }

        protected string CustomTabsJson { get; private set; }

        protected string UserTabsJson { get; private set; }

        protected string DatePickerLanguage { get; set; }
        protected string DigSigVersion
        {
            get { return Global.CurrentDigSigVersion; }
        }

        /// <summary>
        /// False when a specific historical version is shown; for the latest version it is true
        /// only when WopiHelper reports a WOPI lock on the document.
        /// </summary>
        protected bool OpenInEditMode { get; set; }

        protected string PageContext { get; set; }

        protected string ContextJson { get; set; }

        protected string EntrySecuritiesJson { get; set; }
        protected string VolumeSecuritiesJson { get; set; }

        /// <summary>
        /// Holds the JSON literal null until OnLoadHelper serializes the login infos.
        /// </summary>
        protected string LoginInfosJson = "null";

        /// <summary>
        /// Static, so shared by every request in the application; -1 means the registry has not
        /// been read yet, and the first request loads DocViewerPreload (default 1) and
        /// DocViewerMaxThumbnailPreload (default 8).
        /// </summary>
        static int s_preloadData = -1;
        static int s_thumbnailPreloadCount = -1;

        /// <summary>
        /// Version-controlled documents whose current version number is above this count skip the
        /// VersionControl section when metadata is preloaded.
        /// </summary>
        static int s_maxVersionsToPreload = 1500;

        /// <summary>
        /// Validates the entry id, then runs OnLoadHelper, turning known repository and entry-type
        /// exceptions into error-page transfers and rethrowing everything else.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            CheckLicense();

            // Tries docid, id, entryid and tocid in that order and stops at the first value that
            // parses to nonzero. For "?id=0&entryid=42" the id is 42; for "?docid=-5" the search
            // stops at -5, which the next check then rejects as ENTRY_NOT_FOUND.
            int docId = 0;
            int.TryParse(Request["docid"], out docId);
            if (docId == 0)
                int.TryParse(Request["id"], out docId);
            if (docId == 0)
                int.TryParse(Request["entryid"], out docId);
            if (docId == 0)
                int.TryParse(Request["tocid"], out docId);

            if (docId <= 0)
            {
                Server.Transfer("~/Error.aspx?err=ENTRY_NOT_FOUND");
            }
            ProcessQueryString();

            try
            {
                // All loading happens inside this call so a single set of handlers covers failures
                // from any of its steps, including those from recursive shortcut calls.
                OnLoadHelper(e, docId);
            }
            catch (Obnevio.RepositoryAccess.ObnevioRepositoryException ex)
            {
                Logger.LogInformationalException(ex);

                string err = "";
                // Only error code 9001 maps to ENTRY_NOT_FOUND and 9013 to ACCESS_IS_DENIED; any
                // other code is rethrown with its original stack by the bare throw.
                if (ex.ErrorCode == 9001)
                {
                    err = "ENTRY_NOT_FOUND";
                }
                else if (ex.ErrorCode == 9013)
                {
                    err = "ACCESS_IS_DENIED";
                }
                if (err != "")
                {
                    Server.Transfer("~/Error.aspx?err=" + err);
                }
                else
                {
                    throw;
                }
            }
            catch (Contracts.WebAccess.InvalidEntryTypeException ex)
            {
                // An entry that exists but is not a document is logged at informational level and
                // shown as NOT_A_DOCUMENT.
                Logger.LogInformationalException(ex);
                Server.Transfer("~/Error.aspx?err=NOT_A_DOCUMENT");
            }
            catch (Exception ex)
            {
                // Unexpected exceptions are logged at the important level before being rethrown,
                // so they reach the normal ASP.NET error handling.
                Logger.LogImportantException(ex);
                throw;
            }
        }

        /// <summary>
        /// Runs the whole load in order: session and cache setup, connection check and URL
        /// normalization, metadata and entry loading, optional preloading, security and integration
        /// data, and finally JSON serialization into page properties.
        /// </summary>
        protected void OnLoadHelper(EventArgs e, int docId)
        {

            Logger.LogMessage(Logger.LogLevel.Performance, "DocView.aspx begin");

            var repo = WASession.ConnectionManager.GetRepositoryByName(this.RepositoryName, false);

            CheckConnectionLocalization();

            PerformanceLogger logger = new PerformanceLogger(repo);

            // RWS is enabled only in cloud mode, and any query key named disablerws, in any letter
            // case and with any value, turns it off again.
            var rwsDisabled = true;
            if (OperationMode.Mode == Mode.Cloud)
            {
                rwsDisabled = false;
                // Null keys are filtered out because a query-string entry without a name, such as
                // "?foo", shows up as a null key in AllKeys.
                if (Request.QueryString.AllKeys.Where(key => key != null).Select(key => key.ToLowerInvariant()).ToList().Contains("disablerws"))
                {
                    rwsDisabled = true;
                }

                using (new CallTimer("CacheSession", logger))
                {
                    repo.CacheSession(HttpContext.Current);
                }
            }


            if (OperationMode.Mode == Mode.Cloud)
            {
                RwsLongPoll.SendPageLoadedNotification(repo, "docview.aspx");
            }

            // The requested language is set on the session before the configuration and string
            // table lookups below, so later text uses it.
            string reqLang = Request.QueryString["lang"];
            if (string.IsNullOrEmpty(reqLang) == false)
                ConnectionManager.SetSessionLanguage(this.RepositoryName, reqLang);

            WAConfiguration config = WAConfigHelper.GetConfiguration();

            // The first request to get here reads both registry values; later requests reuse the
            // static copies until the application restarts.
            if (s_preloadData == -1)
            {
                s_preloadData = WebServerUtil.GetRegistryInt("DocViewerPreload", 1);
                s_thumbnailPreloadCount = WebServerUtil.GetRegistryInt("DocViewerMaxThumbnailPreload", 8);
            }
            string browser = Request.Browser.Browser;
            // The Trident/7.0 token is tested before the reported browser name, so such a user
            // agent is classed as "ie" whatever name Request.Browser gives it.
            if ((Request.UserAgent ?? "").Contains("Trident/7.0"))
            {
                m_browserType = "ie";
            }
            else if (String.Equals(browser, "IE"))
            {
                m_browserType = "ie";
                if (Request.Browser.MajorVersion < 10)
                    m_browserType += " ie9";
            }

            this.CssIncluder.RepoName = this.RepositoryName;
            this.CssIncluder2.RepoName = this.RepositoryName;
            this.CssIncluder3.RepoName = this.RepositoryName;
            this.FontCss.RepoName = this.RepositoryName;
            this.CursorCss.RepoName = this.RepositoryName;
            this.ScriptIncluder.RepoName = this.RepositoryName;
            this.ScriptIncluderDocView.RepoName = this.RepositoryName;
            this.ScriptIncluderDialog.RepoName = this.RepositoryName;
            int pageNum = 0;

            // Takes the first alias whose value parses to a positive integer and falls back to 1.
            // For "?page=0&pg=3" the result is 3; with no aliases it is 1.
            var pageNumAliases = new List<string>();
            pageNumAliases.Add("pagenum");
            pageNumAliases.Add("page");
            pageNumAliases.Add("pg");
            pageNumAliases.Add("pgnum");
            foreach (string alias in pageNumAliases)
            {
                if (int.TryParse(Request[alias], out pageNum) && pageNum > 0)
                    break;
            }
            if (pageNum <= 0)
                pageNum = 1;

            // Version 0 means the latest version and negative values are normalized to 0; a
            // specific version clears that document's version history cache so its data is read
            // fresh.
            int version = 0;
            int.TryParse(Request["version"], out version);
            if (version <= 0)
                version = 0;
            if (version > 0)
                repo.VersionHistoryCache.ClearDocumentCache(docId);
            // Cache expiration is checked and the tag watermark cache is cleared on every load,
            // before any document data is read.
            repo.RepositoryCacheManager.CheckCacheExpiration(repo, true);
            repo.ClearTagWatermarkCache();

            // Callbacks skip the connection check; otherwise an unconnected user is sent to
            // Login.aspx with this page's query as the return address, and the repository is
            // fetched again so later steps use the connection's current object.
            if (!this.Page.IsCallback)
            {
                string destURL = Server.UrlEncode("DocView.aspx" + Request.Url.Query);
                if (!ConnectionManager.CheckConnected(this.Context, this.RepositoryName, "Login.aspx?destURL=" + destURL))
                    return;
                repo = WASession.ConnectionManager.GetRepositoryByName(this.RepositoryName, false);
            }

            // A page number above 1 or any non-empty alias below forces a redirect to the
            // canonical URL. Because the fragment is not sent to the server, the redirected
            // request carries none of these values and does not redirect again.
            bool redirect = false;
            List<string> aliases = new List<string>();
            aliases.Add("searchhandle");
            aliases.Add("hitindex");
            aliases.Add("source");
            aliases.Add("find");
            aliases.Add("view");
            aliases.Add("mode");

            if (pageNum > 1)
                redirect = true;

            foreach (string alias in aliases)
            {
                if (!string.IsNullOrEmpty(Request[alias]))
                    redirect = true;
            }

            if (redirect)
            {
                // The canonical URL keeps only db, the account id parameter, docid and a positive
                // version in the query string.
                string url = Request.ApplicationPath + "/DocView.aspx?db=" + this.RepositoryName + this.GetAccountIdUrlParam() + "&docid=" + docId;
                if (version > 0)
                    url += "&version=" + version;

                List<DocValue> pairs = new List<DocValue>();
                if (pageNum > 1)
                    pairs.Add(new DocValue("page", pageNum.ToString()));

                foreach (string alias in aliases)
                {
                    if (!string.IsNullOrEmpty(Request[alias]))
                        pairs.Add(new DocValue(alias, Request[alias]));
                }

                // The moved values go after "#?" as key=value pairs. For
                // "?db=R&docid=7&page=3&find=abc" the fragment becomes "#?page=3&find=abc", with
                // page first and the aliases in list order.
                url += "#";
                for (int i = 0; i < pairs.Count; i++)
                {
                    url += i == 0 ? "?" : "&";
                    url += pairs[i].Key + "=" + pairs[i].Value;
                }

                // Response.Redirect with one argument ends the response, so the code below does
                // not run for redirected requests.
                Response.Redirect(url);

            }

            // The first metadata attempt handles shortcuts, missing versions and other failures. A
            // general exception is only logged, leaving metadata null so the second attempt below
            // runs.
            Dictionary<string, object> metadata = null;
            try
            {
                using (new CallTimer("GetDocumentInfoExHelper", logger))
                {
                    metadata = DocumentService.GetDocumentInfoExHelper(repo, docId, version, RepositoryName, false, false);
                }
            }
            catch (DocumentShortcutException ex)
            {
                Logger.LogInformationalException(ex);
                ShortcutInfo shortcut = Shortcut.GetShortcutInfo(docId, repo.Session);
                // The shortcut's target id is loaded through the same method, repeating every step
                // above for that entry; if the target is itself a shortcut, the recursion
                // continues.
                OnLoadHelper(e, shortcut.TargetId);
                return;
            }
            catch (InvalidVersionException ex)
            {
                Logger.LogInformationalException(ex);

                if (version > 0)
                {
                    Server.Transfer("~/Error.aspx?err=VERSION_NOT_FOUND");
                }

                return; //need to return because we're transfering, and Server.Transfer will continue execution of the code that we're currently in and giving the exception.
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
            }
            // The retry catches only shortcuts, so any other exception here propagates to OnLoad's
            // handlers.
            if (metadata == null)
            {
                try
                {
                    using (new CallTimer("GetDocumentInfoExHelper2", logger))
                    {
                        metadata = DocumentService.GetDocumentInfoExHelper(repo, docId, version, RepositoryName, false, false);
                    }
                }
                catch (DocumentShortcutException ex)
                {
                    Logger.LogDebugException(ex);
                    ShortcutInfo shortcut = Obnevio.RepositoryAccess.Shortcut.GetShortcutInfo(docId, repo.Session);
                    OnLoadHelper(e, shortcut.TargetId);
                    return;
                }
            }
            // A null etag becomes an empty string so the comparison with the opened entry's ETag
            // below works on strings.
            string etag = "";
            if (metadata["etag"] != null)
                etag = metadata["etag"].ToString();

            // The entry is first opened read-only. It is opened again with the default option when
            // it is not locked and its ETag differs from the metadata's, or when the read-only
            // open failed.
            DocumentInfo docInfo = null;
            IDocumentContents viewedContents = null;
            bool requeryDoc = false;
            try
            {
                using (new CallTimer("OpenEntry", logger))
                {
                    docInfo = (DocumentInfo)repo.OpenEntries.OpenEntry(docId, OpenOption.ReadOnly);
                }
                requeryDoc = !docInfo.IsLocked && docInfo.ETag != etag;
            }
            catch (Exception)
            {
                requeryDoc = true;
            }
            if (requeryDoc)
            {
                try
                {
                    using (new CallTimer("OpenEntry2", logger))
                    {
                        docInfo = (DocumentInfo)repo.OpenEntries.OpenEntry(docId, OpenOption.Default);
                    }
                }
                catch (Exception ex)
                {
                    // If the reopen fails with the localized ENTRY_BEING_EDITED message, document
                    // info is read directly instead. The test compares message text, so it depends
                    // on the thrown message matching the string table entry.
                    if (ex.Message == Obnevio.WebAccess.Resources.StringTable.GetString("ENTRY_BEING_EDITED"))
                        docInfo = Document.GetDocumentInfo(docId, repo.Session);
                    else
                        throw;
                }
            }

            // Page cache entries are checked against the current etag before the pages are read
            // below.
            repo.PageCache.CheckExpiration(docId, repo, etag);

            // For a specific version the title is built with the DOC_NAME_AND_REV_FORMATTER
            // pattern from the document name and version number; otherwise it is just the name.
            string title = (string)metadata["name"];
            if (version > 0)
                this.Title = string.Format(StringTable.GetString("DOC_NAME_AND_REV_FORMATTER"), title, version);
            else
                this.Title = title;

            int volumeId = 0;
            // An unparsable volume id becomes 0, and that value is used for the volume security
            // and checksum lookups below.
            if (!int.TryParse(metadata["volumeId"].ToString(), out volumeId))
                volumeId = 0;

            // Annotations are loaded for viewedContents, which is the current document unless a
            // historical version replaces it below.
            viewedContents = docInfo;
            Obnevio.RepositoryAccess.DocumentVersion docVersion = null;
            if (version > 0)
            {
                using (new CallTimer("VersionHistoryCache.GetVersion", logger))
                {
                    docVersion = repo.VersionHistoryCache.GetVersion(docInfo, version);
                }

                // A version whose content has been expunged goes to VERSION_DELETED instead of
                // being shown.
                if (docVersion.IsExpunged)
                {
                    Server.Transfer("~/Error.aspx?err=VERSION_DELETED");
                    return;
                }

                viewedContents = docVersion;
                OpenInEditMode = false;
            }
            else
            {
                OpenInEditMode = WopiHelper.HasWopiLock(repo, docInfo);
            }
            var settings = repo.SettingsCache.GetUserSettings(repo, true);
            int initialZoom = settings.DocViewerDefaultZoom;
            int keepZoom = settings.DocViewerKeepZoomWhenScrolling;

            // This serializer is reused for every JSON string; its MaxJsonLength is raised later,
            // so PageContext and LoginInfosJson are serialized with the default limit.
            JavaScriptSerializer s = new JavaScriptSerializer();
            this.PageContext = s.Serialize(new PageContext() { ZoomLevel = initialZoom, KeepZoom = keepZoom });
            using (new CallTimer("GetJsonRepresentation", logger))
            {
                m_settingsJson = settings.GetJsonRepresentation();
            }

            // Each preload slot stays null unless the preload block fills it, and null values
            // serialize as JSON null in the context.
            Dictionary<string, string> preloadedTextById = null;
            Dictionary<string, string> preloadedThumbnailsByPageId = null;
            Dictionary<string, AnnotationInfo[]> preloadedAnnotationsByPageId = null;
            Dictionary<string, MoreAnnotationInfo> preloadedAnnotationDefaults = null;
            PartialMetadataInfo preloadedMetadata = null;
            WATemplateInfo[] preloadedTemplateCollection = null;
            Dictionary<string, AllTemplateInfo> preloadedTemplateDefinitions = null;
            Dictionary<string, Dictionary<string, FieldDefinition[]>> preloadedFieldDefinitions = null;
            WABusinessProcess[] preloadedBPEs = null;
            LinkDefinition[] preloadedLinkDefinitions = null;
            TagDefinition[] preloadedTagDefinitions = null;
            EntryProperties preloadedEntryProperties = null;
            ClassificationLevelDefinition[] preloadedClassificationLevels = null;
            object recentStamps = null;

            WAPageInfo2[] pageInfos = null;

            DocumentPageCache allPages;
            using (new CallTimer("PageCache.GetPages", logger))
            {
                allPages = repo.PageCache.GetPages(repo, docId, version, OpenOption.ReadOnly);
            }
            Dictionary<string, LoginInfo> loginInfos;
            using (new CallTimer("GetLoginInfo", logger))
            {
                loginInfos = ConnectionData.GetLoginInfo(new[] { repo }, false);
            }

            LoginInfosJson = s.Serialize(loginInfos);

            // The "preload" query value is read as a boolean; when it is absent, the registry
            // default applies, with preloading on only when DocViewerPreload is 1.
            if (StringUtil.GetBooleanValue(Request["preload"], s_preloadData == 1))
            {
                try
                {
                    bool loadedPage = false;
                    // Annotations are preloaded only when the image pane or text pane is shown.
                    if ((bool)settings.DocViewerShowImagePane)
                    {
                        loadedPage = true;
                    }
                    // Text is preloaded only for the requested page, only when that page exists
                    // and its text data is under 65535 bytes, and is keyed by page id.
                    if ((bool)settings.DocViewerShowTextPane && pageNum <= allPages.GetPageCount())
                    {
                        preloadedTextById = new Dictionary<string, string>();
                        IPageInfo pageInfo = allPages.GetPage(pageNum);
                        if (pageInfo.TextDataSize < 65535)
                        {
                            using (new CallTimer("ReadTextPagePart", logger))
                            using (var txtReader = pageInfo.ReadTextPagePart())
                            {
                                if (txtReader != null)
                                    preloadedTextById[pageInfo.PageId.ToString()] = txtReader.ReadToEnd();
                            }
                        }

                        loadedPage = true;
                    }
                    // Annotations are grouped by page number and then keyed by page id for every
                    // page. For a three-page document with annotations on pages 1 and 3, page 2's
                    // id gets an empty array, so every page has an entry.
                    if (loadedPage && pageNum <= allPages.GetPageCount())
                    {
                        preloadedAnnotationsByPageId = new Dictionary<string, AnnotationInfo[]>();
                        AnnotationInfo[] annotations;
                        using (new CallTimer("LoadAnnotationsWrapper", logger))
                        {
                            annotations = AnnotationsService.LoadAnnotationsWrapper(repo, viewedContents, null, allPages);
                        }
                        var tempDict = new Dictionary<int, List<AnnotationInfo>>();
                        for (int i = 0; i < annotations.Length; i++)
                        {
                            var annot = annotations[i];
                            if (!tempDict.ContainsKey(annot.PageNum))
                            {
                                tempDict[annot.PageNum] = new List<AnnotationInfo>();
                            }
                            tempDict[annot.PageNum].Add(annot);
                        }
                        for(int i=1; i<=allPages.GetPageCount(); i++)
                        {
                            IPageInfo pi = allPages.GetPage(i);
                            if(!tempDict.ContainsKey(i))
                            {
                                preloadedAnnotationsByPageId[pi.PageId.ToString()] = new AnnotationInfo[0];
                            }
                            else
                            {
                                preloadedAnnotationsByPageId[pi.PageId.ToString()] = tempDict[i].ToArray();
                            }
                        }
                    }

                    // Defaults are fetched for every AnnotationType value, keyed by its numeric
                    // value as a string.
                    preloadedAnnotationDefaults = new Dictionary<string, MoreAnnotationInfo>();
                    foreach (AnnotationType anType in Enum.GetValues(typeof(AnnotationType)))
                    {
                        preloadedAnnotationDefaults[((int)anType).ToString()] = AnnotationUtil.GetAnnotationDefaults(repo, (int)anType);
                    }

                    // The section mask starts at 575, and bits are cleared for hidden link groups,
                    // hidden signatures, and version histories larger than s_maxVersionsToPreload.
                    int fields = 0;
                    fields = 575;
                    if (HiddenFeatures.GetHiddenFeatures().HideLinkGroups)
                    {
                        fields &= ~(int)MetadataSectionFlags.LinkGroup;
                    }
                    if (HiddenFeatures.GetHiddenFeatures().HideSignatures)
                    {
                        fields &= ~(int)MetadataSectionFlags.DigitalSignatures;
                    }
                    if (docInfo.IsUnderVersionControl && docInfo.CurrentVersion > s_maxVersionsToPreload)
                    {
                        fields &= ~(int)MetadataSectionFlags.VersionControl;
                    }
                    // A metadata failure is logged and leaves preloadedMetadata null; the
                    // field-definition step below checks for null before reading it.
                    try
                    {
                        using (new CallTimer("GetMetadataHelper", logger))
                        {

                            if (version > 0)
                                preloadedMetadata = MetadataService.GetMetadataByVersionHelper(repo, RepositoryName, new int[] { docId }, fields, version);
                            else
                                preloadedMetadata = MetadataService.GetMetadataHelper(repo, new int[] { docId }, fields);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogImportantException(ex);
                    }
                    // Templates and field definitions are preloaded only when the Fields bit is
                    // still set in the mask.
                    if ((fields & (int)MetadataSectionFlags.Fields) != 0)
                    {
                        using (new CallTimer("GetTemplatesHelper", logger))
                        {
                            preloadedTemplateCollection = MetadataService.GetTemplatesHelper(WASession, RepositoryName);
                        }
                        if (!string.IsNullOrEmpty(docInfo.TemplateName))
                        {
                            preloadedTemplateDefinitions = new Dictionary<string, AllTemplateInfo>();
                            using (new CallTimer("GetTemplateDefinitionHelper", logger))
                            {
                                preloadedTemplateDefinitions[docInfo.TemplateName] = MetadataService.GetTemplateDefinitionHelper(WASession, this.RepositoryName, docInfo.TemplateName);
                            }
                        }
                        Obnevio.RepositoryAccess.TemplateInfo templateInfo = null;
                        if (string.IsNullOrEmpty(docInfo.TemplateName) == false)
                        {
                            using (new CallTimer("RetrieveTemplate", logger))
                            {
                                templateInfo = repo.FieldCache.RetrieveTemplate(repo, docInfo.TemplateName);
                            }
                        }
                        // The cache key lists the template id followed by its field ids, then any
                        // supplemental field ids, all comma-separated; with no template it starts
                        // with "0". Template 12 with fields 4 and 9 and supplemental field 20
                        // gives "12,4,9,20", and the same ids are passed in the same order.
                        string requiredFieldsKey = "";
                        List<int> requiredFieldIds = new List<int>();
                        int templateId = 0;
                        if (templateInfo == null)
                            requiredFieldsKey += "0";
                        else
                        {
                            templateId = templateInfo.Id;
                            requiredFieldsKey += templateInfo.Id;
                            for (int i = 0; i < templateInfo.FieldCount; ++i)
                            {
                                requiredFieldsKey += ",";
                                requiredFieldsKey += templateInfo.Fields.ElementAt(i).Id;
                                requiredFieldIds.Add(templateInfo.Fields.ElementAt(i).Id);
                            }
                        }
                        if (preloadedMetadata != null && preloadedMetadata.ContainsKey("Fields"))
                        {
                            var fieldInfo = (Dictionary<string, object>)preloadedMetadata["Fields"];
                            if (fieldInfo != null && fieldInfo.ContainsKey("supplementalFields"))
                            {
                                var suppValues = (Common.EntryFieldValue[])fieldInfo["supplementalFields"];
                                if (suppValues != null)
                                {
                                    foreach (var val in suppValues)
                                    {
                                        requiredFieldsKey += ",";
                                        requiredFieldsKey += val.id;
                                        requiredFieldIds.Add(val.id);
                                    }
                                }
                            }
                        }

                        preloadedFieldDefinitions = new Dictionary<string, Dictionary<string, FieldDefinition[]>>();
                        using (new CallTimer("GetFieldDefinitionsHelper", logger))
                        {
                            preloadedFieldDefinitions[requiredFieldsKey] = MetadataService.GetFieldDefinitionsHelper(repo, templateId, requiredFieldIds.ToArray(), new int[0]);
                        }
                    }
                    // Stamps, link definitions, tag definitions, entry properties and
                    // classification levels are fetched whatever the pane settings are.
                    using (new CallTimer("GetStampListingHelper", logger))
                    {
                        recentStamps = AnnotationsService.GetStampListingHelper(repo, RepositoryName);
                    }
                    // This list fills the context's startableProcesses. The context's
                    // preloadedBPEs slot is filled from the per-entry businessProcesses computed
                    // after this block.
                    if (!HiddenFeatures.GetHiddenFeatures().HideBusinessProcesses)
                    {
                        using (new CallTimer("GetProcessesHelper", logger))
                        {
                            preloadedBPEs = BusinessProcessService.GetProcessesHelper(this.Context, RepositoryName, true, true, false);
                        }
                    }
                    using (new CallTimer("GetAllLinkDefinitionsHelper", logger))
                    {
                        preloadedLinkDefinitions = MetadataService.GetAllLinkDefinitionsHelper(WASession, RepositoryName);
                    }
                    using (new CallTimer("GetAllTagDefinitionsHelper", logger))
                    {
                        preloadedTagDefinitions = MetadataService.GetAllTagDefinitionsHelper(WASession, RepositoryName);
                    }
                    using (new CallTimer("EntryProperties", logger))
                    {
                        // Properties come from the version object when a historical version is
                        // viewed, so they describe that version rather than the current document.
                        if (version > 0)
                        {
                            preloadedEntryProperties = new EntryProperties(docVersion, repo);
                        }
                        else
                        {
                            preloadedEntryProperties = new EntryProperties(docInfo, repo, false, null);
                        }
                    }
                    using (new CallTimer("GetAllClassificationLevelsHelper", logger))
                    {
                        preloadedClassificationLevels = MetadataService.GetAllClassificationLevelsHelper(WASession, RepositoryName);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogImportantException(ex);
                }
            }

            BpEntity[] businessProcesses = null;
            // Business processes for this entry are loaded only when the feature is not hidden,
            // the user setting shows the view, and the repository has at least one business
            // process defined.
            if (!(HiddenFeatures.GetHiddenFeatures().HideBusinessProcesses) &&
                (bool)settings.DocViewerShowBusinessProcessView && repo.BusinessProcessCache.GetAllBusinessProcesses().Count() > 0)
            {
                using (new CallTimer("GetBusinessProcessesByEntryHelper", logger))
                {
                    businessProcesses = BusinessProcessService.GetBusinessProcessesByEntryHelper(WASession, RepositoryName, docId);
                }
            }

            // Security objects are keyed by the entry or volume id as a string and serialized
            // separately from the main context.
            Dictionary<string, Common.Security.EntrySecurityObject> entrySecurities = new Dictionary<string, Common.Security.EntrySecurityObject>();
            int rawPermissions = 0;
            if (metadata.ContainsKey("rawPermissions"))
            {
                rawPermissions = (int)metadata["rawPermissions"];
            }
            using (new CallTimer("CalculateEntrySecurity", logger))
            {
                // The calculation takes an array of ids and returns one result per id; the first
                // result belongs to this single document.
                entrySecurities[((EntryInfo)docInfo).Id.ToString()] = SecurityUtil.CalculateEntrySecurity(new[] { docInfo.Id }, RepositoryName, Session)[0];
            }
            Dictionary<string, Common.Security.VolumeSecurityObject> volumeSecurities = new Dictionary<string, Common.Security.VolumeSecurityObject>();
            using (new CallTimer("CalculateVolumeSecurity", logger))
            {
                volumeSecurities[volumeId.ToString()] = SecurityUtil.CalculateVolumeSecurity(new[] { volumeId }, RepositoryName, Session)[0];
            }

            using (new CallTimer("GetPageInfosHelper", logger))
            {
                pageInfos = DocumentService.GetPageInfosHelper(repo, RepositoryName, docId, version);
            }

            Common.IRepositoryConfiguration repoConfig;
            WXIntegrationInfo wxInfo = null;
            // WX data is built only when the repository has a configuration entry;
            // BuildWXIntegrationInfo can still return null.
            if (config.TryGetConfiguration(RepositoryName, out repoConfig))
            {
                using (new CallTimer("BuildWXIntegrationInfo", logger))
                {
                    wxInfo = this.BuildWXIntegrationInfo(repo, docInfo, version, repoConfig, config.WXSettings);
                }
            }

            bool dccEnabled = config.DistributedComputingClusterSettings.Enabled;

            // calculate BPM URLs
            bool bpmEnabled = config.SocialBPMSettings.Enabled;
            // The BPM base URL gets a trailing slash, but bpmServer is an empty string whenever
            // BPM is disabled; bpmId is null when the repository has no BPM mapping.
            string bpmBaseUrlRaw = config.SocialBPMSettings.BaseUrl;
            if (!bpmBaseUrlRaw.EndsWith("/")) bpmBaseUrlRaw += "/";
            string bpmServer = (bpmEnabled) ? bpmBaseUrlRaw : "";
            var extBPM = config.GetSocialBPMIDByName(RepositoryName);
            string bpmId = extBPM == null ? null : extBPM.ID;

            // On a checksummed volume, viewing the document removes its id from the shared
            // InvalidChecksums web storage set.
            var volumeChecksummed = repo.VolumeCache.GetVolumeInfo(volumeId, repo).IsDataChecksummed;
            if (volumeChecksummed)
            {
                repo.WebStorage.GetSet("InvalidChecksums", WebStorageTech.Default, WebStorageType.Shared).Remove(((EntryInfo)docInfo).Id.ToString());
            }

            // The serializer limit is raised only when a positive hosted default is configured;
            // otherwise the serializer keeps its default limit.
            int jsonLengthLimit = Obnevio.WebAccess.Common.HostedDefaults.GetHostedDefaults().DocViewMaxJsonLength;
            if (jsonLengthLimit > 0)
            {
                s.MaxJsonLength = jsonLengthLimit;
            }

            // Starred status is optional: a failure is logged and the document is shown as not
            // starred.
            bool isStarred = false;
            try
            {
                int[] starredIds;
                using (new CallTimer("GetStarredEntryIdsHelper", logger))
                {
                    starredIds = StarredEntryService.GetStarredEntryIdsHelper(WASession, RepositoryName);
                }
                for (int i = 0; i < starredIds.Length; i++)
                {
                    if (docId == starredIds[i])
                    {
                        isStarred = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }


            var domainList = repo.Domains;
            var debugLevel = WebServerUtil.GetDebugLevel();
            // Any query key named debuglevel, whatever its value, forces the debug level to 1.
            if (Request.QueryString.AllKeys.Where(key => key != null).Select(key => key.ToLowerInvariant()).ToList().Contains("debuglevel"))
            {
                debugLevel = 1;
            }


            using (new CallTimer("DocViewerToolsetJson", logger))
            {
                DocViewerToolsetJson = repo.WATools.GetToolsetsJson(repo);
            }
            using (new CallTimer("CustomActionsJson", logger))
            {
                this.CustomActionsJson = s.Serialize(WACustomActions.GetCustomActions(repo));
            }
            using (new CallTimer("CustomTabsJson", logger))
            {
                this.CustomTabsJson = WACustomTabs.GetCustomTabsJson(repo, CustomTabLocation.DocumentViewer);
            }
            using (new CallTimer("UserTabsJson", logger))
            {
                this.UserTabsJson = WATabs.GetTabsJson(repo, CustomTabLocation.DocumentViewer, false);
            }
            // Each non-redirected view records the document as a recent entry opened in Pages
            // mode.
            using (new CallTimer("RecordRecentEntry", logger))
            {
                EntryHelper.RecordRecentEntry(repo, docInfo, RecentOpenType.Pages);
            }

            bool allowManagementPage = repo.ManagementPageAccess;

            var cdnHostPath = ConfigurationManager.AppSettings["CdnHostPath"];
            var navBarPath = ConfigurationManager.AppSettings["NavBarPath"];
            var navBarVersion = ConfigurationManager.AppSettings["NavBarVersion"];
            var officeOnlineEnabled = true;
            // In cloud mode, Office Online availability comes from the cached session's service
            // control settings when they exist; otherwise it stays true.
            if (CloudMode)
            {
                var accountInfo = ClaimsReader.GetCurrentClaims();
                string accountId = accountInfo.AccountId;
                ServiceControlClass serviceControlSettings = WebAccessSessionInfo.GetCachedSessionInfo(WASession.SessionID).ServiceControlSettings;

                if (serviceControlSettings != null) officeOnlineEnabled = serviceControlSettings.OfficeOnlineEnabled;
            }

            // Without RWS the client receives an empty handler array rather than null.
            var RwsAvailableHandlers = new string[0];
            if (!rwsDisabled)
            {
                using (new CallTimer("GetRwsAvailableHandlers", logger))
                {
                    RwsAvailableHandlers = RwsProxyHelper.GetRwsAvailableHandlers();
                }
            }

            // logger.GetSummary runs while this object is built, so the performance info covers
            // only timings recorded before this point.
            DocViewerContext docviewerContext = new DocViewerContext()
            {
                repository = this.RepositoryName,
                repositoryDisplayName = repo.DisplayName,
                onPremisesMode = OperationMode.Mode != Mode.Cloud,
                loginInfos = loginInfos,
                browserLocaleInfo = GetBrowserLocaleInfo(),
                openedEntry = metadata,
                pageInfos = pageInfos,
                preloadedTextById = preloadedTextById,
                preloadedThumbnailsByPageId = preloadedThumbnailsByPageId,
                preloadedAnnotationsByPageId = preloadedAnnotationsByPageId,
                preloadedAnnotationDefaults = preloadedAnnotationDefaults,
                preloadedMetadata = preloadedMetadata,
                preloadedTemplateCollection = preloadedTemplateCollection,
                preloadedTemplateDefinitions = preloadedTemplateDefinitions,
                preloadedFieldDefinitions = preloadedFieldDefinitions,
                preloadedBPEs = businessProcesses,
                preloadedLinkDefinitions = preloadedLinkDefinitions,
                preloadedTagDefinitions = preloadedTagDefinitions,
                preloadedEntryProperties = preloadedEntryProperties,
                preloadedClassificationLevels = preloadedClassificationLevels,
                recentStamps = recentStamps,
                startableProcesses = preloadedBPEs,
                imageTileSize = TileRequestHandler.GetImageTileSize(),
                debugLevel = debugLevel,
                WX = wxInfo,
                dccEnabled = dccEnabled,
                bpmEnabled = bpmEnabled,
                bpmServer = bpmServer,
                bpmId = bpmId,
                volumeChecksumed = volumeChecksummed,
                mobileServer = config.ExternalLinks.MobileServer,
                auditTrailServer = config.ExternalLinks.AuditTrailServer,
                acsServer = config.ExternalLinks.ACSServer,
                isStarred = isStarred,
                domainList = domainList,
                performanceInfo = logger.GetSummary(),
                hostInfo = OperationMode.Mode == Mode.Cloud ? System.Environment.MachineName : "",
                allowManagementPage = allowManagementPage,
                businessIntelligenceInfo = new BusinessIntelligenceInfo(),
                cdnHostPath = cdnHostPath,
                navBarPath = navBarPath,
                navBarVersion = navBarVersion,
                officeOnlineEnabled = officeOnlineEnabled,
                RwsAvailableHandlers = RwsAvailableHandlers,
            };

            // If serialization fails with a maxJsonLength message, the larger preload slots are
            // cleared and serialization is retried once. Annotation defaults, classification
            // levels, stamps, startable processes, page infos and the opened entry are kept, and a
            // second failure propagates to OnLoad.
            try
            {
                ContextJson = s.Serialize(docviewerContext);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                if (ex.Message.Contains("maxJsonLength"))
                {
                    docviewerContext.preloadedAnnotationsByPageId = null;
                    docviewerContext.preloadedBPEs = null;
                    docviewerContext.preloadedFieldDefinitions = null;
                    docviewerContext.preloadedLinkDefinitions = null;
                    docviewerContext.preloadedTagDefinitions = null;
                    docviewerContext.preloadedEntryProperties = null;
                    docviewerContext.preloadedMetadata = null;
                    docviewerContext.preloadedTemplateCollection = null;
                    docviewerContext.preloadedTemplateDefinitions = null;
                    docviewerContext.preloadedTextById = null;
                    docviewerContext.preloadedThumbnailsByPageId = null;

                    ContextJson = s.Serialize(docviewerContext);
                }
                else
                {
                    throw;
                }
            }
            // The security JSON uses the same serializer, so it also gets the raised length limit.
            EntrySecuritiesJson = s.Serialize(entrySecurities);
            VolumeSecuritiesJson = s.Serialize(volumeSecurities);

            // The date picker language comes from this repository's login info. When it is
            // non-empty, both calendar scripts point to the localized files, such as
            // jquery.calendars-fr.js for "fr".
            DatePickerLanguage = loginInfos[repo.Name].DatePickerLanguage;
            if (!string.IsNullOrEmpty(DatePickerLanguage))
            {
                JQueryCalendarJS.src = "assets/jquery-calendars-2.0.0/js/jquery.calendars-" + DatePickerLanguage + ".js";
                JQueryCalendarPickerJS.src = "assets/jquery-calendars-2.0.0/js/jquery.calendars.picker-" + DatePickerLanguage + ".js";
            }
            // The three settings are joined with no separators added. A host path "c/", nav bar
            // path "nav/" and version "1.2" give "c/nav/1.2/app-picker/appPicker.js".
            if (!string.IsNullOrEmpty(cdnHostPath) && !string.IsNullOrEmpty(navBarPath) && !string.IsNullOrEmpty(navBarVersion))
            {
                AppPickerScriptDeclaration = string.Format("<script src=\"{0}{1}{2}/app-picker/appPicker.js\"></script>", cdnHostPath, navBarPath, navBarVersion);
            }

            Logger.LogMessage(Logger.LogLevel.Performance, "DocView.aspx end");
        }

        /// <summary>
        /// Returns null unless WX is enabled globally, enabled for the repository and has a
        /// non-blank base URL. Otherwise it gathers WX page infos, passbook info and load-test info
        /// for the document or for the given version, where 0 means the latest.
        /// </summary>
        private WXIntegrationInfo BuildWXIntegrationInfo(
                WARepository repo
                , DocumentInfo docInfo
                , int docVersionNumber
                , IRepositoryConfiguration repoConfig
                , IWXSettings wxSettings
        )
        {
            //   docVersionNumber: set to 0 if latest version; if > 0, then version number
            if (!wxSettings.Enabled || !repoConfig.UseWX || string.IsNullOrWhiteSpace(wxSettings.BaseUrl))
            {
                return null;
            }
            _ = wxSettings.ProtectedSharedSecret;

            WXPageInfo[] wxPages = DocumentService.GetWXPageInfosHelp(repo, docInfo.Id, docVersionNumber);
            // The timeout is configured in minutes and returned in seconds, so 30 minutes becomes
            // 1800. The passbook info gets the same timeout as a TimeSpan.
            int defaultTimeout = wxSettings.TimeoutMinutes * 60; //NOTE:  we want in seconds
            string wxPassbookInfo = DocumentService.GetPassbookInfoString(repo, docInfo, TimeSpan.FromMinutes(wxSettings.TimeoutMinutes));
            // The constant key is passed only when load testing is enabled; otherwise
            // GetLoadTestInfo receives an empty string.
            string wxLoadTestApiKey = wxSettings.LoadTestEnabled
                ? "LOAD_TEST_API_KEY_PLACEHOLDER"
                : string.Empty;
            LoadTestInfo ltInfo = DocumentService.GetLoadTestInfo(this.Page.Session, docInfo, wxLoadTestApiKey);

            return new WXIntegrationInfo(
                wxPassbookInfo
                , wxSettings.BaseUrl
                , true
                , ltInfo
                , wxPages
                , defaultTimeout
            );
        }
    }
}
