/*
 * Creates or reopens a folder and applies a template, field values and shortcuts to it, with
 * client script calling static page methods. OnInit reads the origin, repository and folder id
 * from the query string, ensures the user is connected, and sets fields for the page such as
 * NeedGetMetadata, NeedPath, RedirectTo and InitError. HandleMessage does the work: it finds or
 * creates the folder through ViewOrCreateFolder.getPathIdHelper, renames it, converts the posted
 * template and field JSON with GetTemplateToUpdate and GetFieldsToUpdate, saves, adds shortcuts,
 * and returns a serialized HandleMessageResult. Failures inside that work go into the result and
 * log the repository session out instead of failing the call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.Script.Serialization;
using System.Threading;
using System.Web.Services;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using System.Configuration;

namespace Obnevio.WebAccess
{
    public class ViewOrCreateFolderWithMetadata : Obnevio.WebAccess.ConnectedPage
    {
        /// <summary>
        /// Reply object for HandleMessage; every property is a string, so the JSON carries text
        /// values, and IsMetadataFailed is "true" or "false" in lower case.
        /// </summary>
        private class HandleMessageResult
        {
            /// <summary>
            /// Id of the new folder created
            /// </summary>
            public string FolderId { get; private set; }
            /// <summary>
            /// The main error message encountered when saving the folder to the repository
            /// </summary>
            public string ErrorMessage { get; private set; }
            /// <summary>
            /// The templateId that was not able to be written to this folder
            /// </summary>
            public string InvalidTemplateId { get; private set; }
            /// <summary>
            /// List of Ids of the fields that were not able to be written to this folder
            /// </summary>
            public string InvalidFieldIds { get; private set; }
            /// <summary>
            /// List of Ids of the fields that were truncated when writing to this folder
            /// </summary>
            public string InvalidFieldValues { get; private set; }
            /// <summary>
            /// Whether or not saving the folder to the repository resulted in an error
            /// </summary>
            public string IsMetadataFailed { get; private set; }

            public HandleMessageResult(int folderId, string errorMessage, string invalidTemplateId, string invalidFieldIds, string invalidFieldValues, bool isMetadataFailed)
            {
                this.FolderId = folderId.ToString();
                this.ErrorMessage = errorMessage;
                this.InvalidTemplateId = invalidTemplateId;
                this.InvalidFieldIds = invalidFieldIds;
                this.InvalidFieldValues = invalidFieldValues;
                this.IsMetadataFailed = isMetadataFailed.ToString().ToLower();
            }
        }

        /// <summary>
        /// None is -1 so that PageException is 0 and the later members follow as 1 and 2; OnInit
        /// sets PageException only when no more specific value was recorded first.
        /// </summary>
        protected enum ErrorType
        {
            None = -1,
            PageException = 0,
            InvalidRepository,
            InvalidFolderId
        }

        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.ScriptManager smMain;

        protected ErrorType InitError = ErrorType.None;
        protected string InitErrorMessage = "";
        protected string RepoName = "";
        protected Boolean NeedGetMetadata = false;
        protected string MetadataSource= String.Empty;
        protected Boolean NeedPath = false;
        protected string RedirectTo = String.Empty;
        protected bool NewRoot = false;
        protected int FolderId = 0;
        protected Boolean EnableActivityTracking = false;
        protected string CloudAccountID = string.Empty;
        protected string CloudUserID = string.Empty;

        /// <summary>
        /// Handles initial setup of page when it is loaded
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(System.EventArgs e)
        {
            base.OnInit(e);
            try
            {
                WARepository repo = null;
                String commonQueryString = String.Empty;
                String requestQuery = Request.Url.Query;
                int queryKeyCount = Request.QueryString.Keys.Count;

                // A missing origin or "*" ends the request with 401; Response.End raises
                // ThreadAbortException, which the matching catch below swallows, so none of the
                // later setup runs.
                MetadataSource = Request.QueryString["origin"];
                // Guard against a malicious query parameter value when a Referer is missing (like a javascript URL)
                if (string.IsNullOrEmpty(MetadataSource) || MetadataSource.Equals("*"))
                {
                    Response.StatusCode = 401;
                    Response.End();
                }

                // No repository id as a query string parameter, fallback to use the db query string or last session repository name
                if (string.IsNullOrEmpty(Request.QueryString["repo"]))
                {
                    // Repository name supplied as query string parameter
                    if (!string.IsNullOrEmpty(Request.QueryString["db"]))
                    {
                        // When only db is given, its value becomes the repository name and the
                        // query is rebuilt without db, so the login return URL can carry repo in
                        // its place.
                        this.RepositoryName = Request.QueryString["db"];
                        try
                        {
                            repo = GetRepository(this.RepositoryName);
                        }
                        catch (Exception ex)
                        {
                            InitError = ErrorType.InvalidRepository;
                            Logger.LogInformationalException(ex);
                            // Rethrown after marking InvalidRepository, so the outer catch keeps
                            // that type and skips both the message and the logout.
                            throw;
                        }

                        // remove db from query strings as we are going to append repo=RepoName to all
                        // query strings
                        System.Collections.Specialized.NameValueCollection remainingQuery = HttpUtility.ParseQueryString(Request.Url.Query);
                        remainingQuery.Remove("db");
                        queryKeyCount = remainingQuery.Count;
                        // queryKeyCount now counts only the remaining keys: "?db=Docs&id=5"
                        // becomes "?id=5" with a count of 1.
                        requestQuery = queryKeyCount > 0 ? "?" + remainingQuery.ToString() : String.Empty;
                    }

                    // Add repo id to query strings
                    if (queryKeyCount > 0)
                    {
                        // The separator follows whether keys remain: "?id=5" gets "&repo=Docs",
                        // while an empty query gets "?repo=Docs".
                        commonQueryString = Server.UrlEncode("ViewOrCreateFolderWithMetadata.aspx" +
                            requestQuery + "&repo=" + this.RepositoryName);
                    }
                    else
                    {
                        commonQueryString = Server.UrlEncode("ViewOrCreateFolderWithMetadata.aspx" +
                            requestQuery + "?repo=" + this.RepositoryName);
                    }
                }
                // Repository id supplied as query string parameter
                else
                {
                    // With repo given, the current query already names the repository and is
                    // passed to the login page unchanged.
                    this.RepositoryName = Request.QueryString["repo"];
                    try
                    {
                        repo = GetRepository(this.RepositoryName);
                    }
                    catch (Exception ex)
                    {
                        InitError = ErrorType.InvalidRepository;
                        Logger.LogInformationalException(ex);
                        throw;
                    }

                    commonQueryString = Server.UrlEncode("ViewOrCreateFolderWithMetadata.aspx" +
                        Request.Url.Query);
                }

                // When not connected, setup stops here with every page field left at its default.
                if (!ConnectionManager.CheckConnected(this.Context, this.RepositoryName, "Login.aspx?destURL=" + commonQueryString))
                {
                    return;
                }

                this.RepoName = this.RepositoryName;

                // The repository is fetched again after the connection check, replacing whatever
                // GetRepository returned earlier.
                repo = WASession.ConnectionManager.GetRepositoryByName(this.RepoName, false);

                NewRoot = StringUtil.GetBooleanValue(Request.QueryString["useNewRoot"]); 

                // The login details for this repository supply the activity-tracking flag and the
                // cloud account and user ids exposed to the page.
                LoginInfo loginInfo = ConnectionData.GetLoginInfo(new WARepository[] { repo })[repo.Name];
                // CloudMode: the page's (WebAccessPage.CloudMode) is read from the operation mode.
                EnableActivityTracking = loginInfo.EnableActivityTracking;
                this.CloudAccountID = loginInfo.CloudAccountID;
                this.CloudUserID = loginInfo.CloudUserID;

                // An id that is missing or "0" means there is no folder yet, so the page has to
                // gather both metadata and a path.
                String folderId = Request.QueryString["id"];
                // No subfolder sent by query; create folder at root level
                if (string.IsNullOrEmpty(folderId) || folderId.Equals("0"))
                {
                    NeedGetMetadata = true;
                    NeedPath = true;
                }
                else
                {
                    // A non-numeric id throws here and ends up in the outer catch as
                    // PageException.
                    FolderId = Int32.Parse(folderId);
                    EntryInfo entryInfo = null;
                    try
                    {
                        entryInfo = Entry.GetEntryInfo(FolderId, repo.Session);
                    }
                    catch (Exception ex)
                    {
                        // InvalidFolderId is recorded without rethrowing, so setup ends with
                        // neither NeedGetMetadata nor RedirectTo set.
                        InitError = ErrorType.InvalidFolderId;
                        Logger.LogInformationalException(ex);
                    }
                    if (entryInfo != null)
                    {
                        // We are supposed to update metadata
                        if ("true".Equals(Request.QueryString["needUpdate"]))
                        {
                            // needUpdate must be exactly "true" (case-sensitive); any other value
                            // sends the user back to the existing folder through RedirectTo.
                            NeedGetMetadata = true;
                        }
                        else // Go back to that folder
                        {
                            RedirectTo = ViewOrCreateFolder.getRedirectUrl(FolderId, RepoName, NewRoot);
                        }
                    }
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                //do nothing
            }
            catch (Exception ex)
            {
                // Only a failure with no earlier type becomes PageException, gets a message and
                // logs the repository out; repository and folder errors keep their type and the
                // session.
                if (InitError == ErrorType.None)
                {
                    InitError = ErrorType.PageException;
                    InitErrorMessage = GetErrorMessage(ex);
                    Logout(this.RepoName);
                }

                Logger.LogInformationalException(ex);
            }
        }

        /// <summary>
        /// folderId 0 means create the folder from path and newFolderName; any other id names an
        /// existing folder to update. Errors from the folder work are reported in the returned
        /// JSON, and only failures while building or serializing that reply surface as a
        /// standardized exception.
        /// </summary>
        [WebMethod]
        public static string HandleMessage(string repoName, string path, string templateId, string fieldsJsonString, string shortcutFoldersJsonString, string newFolderName, int folderId)
        {
            CallTracer.GetCallTracer().TraceMethod(null);

            try
            {
                string errorMessage = string.Empty;
                string invalidTemplate = string.Empty;
                string invalidFieldIds = string.Empty;
                string invalidFieldValues = string.Empty;
                bool isMetadataFailed = false;
                bool createdEntryPath = false;

                // Null inputs become empty and the new name is capped at 255 characters, the same
                // limit getPathIdHelper applies to each component when trimName is true.
                if (string.IsNullOrEmpty(path)) path = string.Empty;
                if (string.IsNullOrEmpty(newFolderName)) newFolderName = string.Empty;
                if (newFolderName.Length > 255) newFolderName = newFolderName.Substring(0, 255);

                JavaScriptSerializer jsSerializer = new JavaScriptSerializer();
                try
                {
                    WARepository repo = GetRepository(repoName);
                    // Culture-dependent parsing and formatting for the rest of this call, on this
                    // thread, follow the repository session's locale.
                    Thread.CurrentThread.CurrentCulture = repo.SessionAdapter.Locale;
                    Thread.CurrentThread.CurrentUICulture = repo.SessionAdapter.Locale;

                    // Example: path "Projects\Alpha" and name "Plans" give "Projects\Alpha\Plans";
                    // an empty path gives a leading backslash.
                    string newPath = path + "\\" + newFolderName;

                    // The whole path is walked and created, and the new name is already its last
                    // component, so createdEntryPath makes the later rename skip this case.
                    if (folderId == 0)
                    {
                        createdEntryPath = true;
                        if (String.IsNullOrEmpty(newFolderName))
                        {
                            Entry.GetEntryInfo(string.Empty, repo.Session);
                        }

                        try
                        {
                            folderId = ViewOrCreateFolder.getPathIdHelper(newPath, repo, true);
                        }
                        catch (ObnevioRepositoryException ex)
                        {
                            // For this one repository error code the same path walk is tried a
                            // second time; any other repository error is rethrown.
                            if (ex.ErrorCode == 9002)
                            {
                                folderId = ViewOrCreateFolder.getPathIdHelper(newPath, repo, true);
                            }
                            else
                            {
                                throw ex;
                            }
                        }
                    }

                    EntryInfo newFolder = Entry.GetEntryInfo(folderId, repo.Session);

                    // An existing folder is renamed only when a non-empty name was sent.
                    if (!createdEntryPath && newFolderName.Length > 0)
                    {
                        newFolder.RenameTo(newFolderName);
                    }

                    // Set template
                    string templateToUpdate = string.Empty;
                    // GetTemplateToUpdate returns the template's name, or empty when the lookup
                    // fails, and an empty result sends templateId back as InvalidTemplateId.
                    if (templateId.Length > 0)
                    {
                        templateToUpdate = GetTemplateToUpdate(templateId, repo);
                        if (templateToUpdate.Length == 0)
                        {
                            invalidTemplate = templateId;
                        }
                    }

                    // Set metadata
                    Tuple<FieldValueCollection, string, string> returnTuple = GetFieldsToUpdate(fieldsJsonString, repo);
                    FieldValueCollection fieldsToUpdate = returnTuple.Item1;
                    invalidFieldIds = returnTuple.Item2;
                    invalidFieldValues = returnTuple.Item3;

                    // Update only if fields to update or template to update
                    if (templateToUpdate.Length > 0 || fieldsToUpdate.Count > 0)
                    {
                        // When fields are sent with no usable template, the folder's template is
                        // removed before the values are set; for example an empty templateId plus
                        // one valid field runs RemoveTemplate, SetFieldValues and Save.
                        if (templateToUpdate.Length > 0)
                        {
                            newFolder.SetTemplate(templateToUpdate);
                        }
                        else
                        {
                            newFolder.RemoveTemplate();
                        }

                        if (fieldsToUpdate.Count > 0)
                        {
                            newFolder.SetFieldValues(fieldsToUpdate);
                        }

                        try
                        {
                            // A failed save only sets isMetadataFailed; errorMessage stays empty
                            // and the call goes on to add shortcuts.
                            newFolder.Save();
                        }
                        catch (Exception ex)
                        {
                            isMetadataFailed = true;
                            Logger.LogInformationalException(ex);
                        }
                    }

                    // Add shortcut folders
                    List<string> shortcutFoldersIdList = jsSerializer.Deserialize<List<string>>(shortcutFoldersJsonString);
                    // Each id must parse as an integer, or the whole call falls to the outer
                    // catch; unknown ids and failed creations are only logged. Each shortcut is
                    // placed in newFolder and named after its target.
                    foreach (string shortcutFolderId in shortcutFoldersIdList)
                    {
                        int shortcutFolderIdNum = int.Parse(shortcutFolderId);
                        EntryInfo shortcutEntryInfo = null;
                        try
                        {
                            shortcutEntryInfo = Entry.GetEntryInfo(shortcutFolderIdNum, repo.Session);
                        }
                        catch (Exception ex)
                        {
                            Logger.LogInformationalException(ex);
                        }
                        if (shortcutEntryInfo != null)
                        {
                            try
                            {
                                Shortcut.Create((FolderInfo)newFolder, shortcutEntryInfo.Name, shortcutEntryInfo, ClipboardManager.GetAutoNameFlag(repo), repo.Session);
                            }
                            catch (Exception ex)
                            {
                                Logger.LogInformationalException(ex);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any other failure fills errorMessage and logs the repository out; the result
                    // still reports folderId as far as it got, which is 0 if creation had not
                    // finished.
                    errorMessage = GetErrorMessage(ex);
                    Logout(repoName);
                    Logger.LogInformationalException(ex);
                }

                HandleMessageResult result = new HandleMessageResult(folderId, errorMessage, invalidTemplate, invalidFieldIds, invalidFieldValues, isMetadataFailed);
                return jsSerializer.Serialize(result);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Gives client script the same Browse.aspx URL that ViewOrCreateFolder.getRedirectUrl
        /// builds, with errors standardized.
        /// </summary>
        [WebMethod]
        public static string GetUrl(string repoName, int entryId, bool useNewRoot)
        {
            CallTracer.GetCallTracer().TraceMethod(null);

            try
            {
                return ViewOrCreateFolder.getRedirectUrl(entryId, repoName, useNewRoot);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Serializes a new BusinessIntelligenceInfo on every read.
        /// </summary>
        protected string BusinessIntelligenceInfoJson
        {
            get
            {
                return new JavaScriptSerializer().Serialize(new BusinessIntelligenceInfo());
            }
        }

        /// <summary>
        /// Determines whether the hostname is in the config valid hosts. Can be used to cancel otherwise valid requests coming in from hosts not in the list. This is done to mitigate
        /// cross site framing attacks.
        /// </summary>
        /// <param name="hostname">The hostname we are validating</param>
        /// <returns>true, if the host name is in the valid hosts, false, otherwise.</returns>
        [WebMethod]
        public static bool ValidateHost(string hostname)
        {
            CallTracer.GetCallTracer().TraceMethod(null);

            try
            {
                string validHosts = ConfigurationManager.AppSettings["IframeIntegrationValidHosts"];
                // A missing IframeIntegrationValidHosts setting or a null hostname returns false.
                if (validHosts != null && hostname != null)
                {
                    // The valid hosts list can be in the format: subdomain1.domain.root;subdomain2.domain.root;subdomain3.domain.root
                    string[] iFrameHosts = validHosts.Split(';');
                    string inputHost = hostname.ToLower().Trim();
                    // Each entry matches the hostname exactly or as a parent domain, ignoring case
                    // and surrounding spaces: with "example.com", both "example.com" and
                    // "app.example.com" pass, but "otherexample.com" does not, since the suffix
                    // compared is ".example.com". An empty entry matches only hostnames ending in
                    // ".".
                    foreach (string host in iFrameHosts)
                    {
                        string hostTrimmed = "." + host.ToLower().Trim();
                        if ((hostTrimmed.Length > 1 && inputHost.Equals(hostTrimmed.Substring(1))) || inputHost.EndsWith(hostTrimmed))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Splits on single backslashes, drops empty components and joins the rest with a
        /// two-backslash separator, so the characters a\b\\c\ become a\\b\\c.
        /// </summary>
        private static string FormatPath(string originalPath)
        {
            var splitPath = System.Text.RegularExpressions.Regex.Split(
                originalPath, @"\\");
            return string.Join(@"\\",
                splitPath.Where(s => !string.IsNullOrEmpty(s)));
        }

        /// <summary>
        /// Any failure, whether a non-numeric id or an unknown template, is logged and yields an
        /// empty string.
        /// </summary>
        private static string GetTemplateToUpdate(string templateId, WARepository repo)
        {
            string invalidTemplate = string.Empty;
            try
            {
                Obnevio.RepositoryAccess.TemplateInfo templateInfo = Template.GetInfo(Int32.Parse(templateId), repo.Session);
                invalidTemplate = templateInfo.Name;
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
            }

            return invalidTemplate;
        }

        /// <summary>
        /// fieldsJsonString is a JSON object that maps field ids to value strings. Ids that fail to
        /// parse or look up are skipped and reported. The result is the values keyed by field name,
        /// plus JSON arrays of the rejected ids and of the ids whose values were cut or could not
        /// be converted; each array is an empty string when it has no entries.
        /// </summary>
        private static Tuple<FieldValueCollection, string, string> GetFieldsToUpdate(string fieldsJsonString, WARepository repo)
        {
            string invalidFieldIds = string.Empty;
            string invalidFieldValues = string.Empty;

            JavaScriptSerializer jsSerializer = new JavaScriptSerializer();
            FieldValueCollection fieldCollection = new FieldValueCollection();
            Dictionary<string, string> fieldDict = jsSerializer.Deserialize<Dictionary<string, string>>(fieldsJsonString);

            List<String> invalidIdList = new List<String>();
            List<String> invalidValuesList = new List<String>();

            foreach (string key in fieldDict.Keys)
            {
                FieldInfo field = null;
                try
                {
                    field = Field.GetInfo(Int32.Parse(key), repo.Session);
                }
                catch (Exception ex)
                {
                    invalidIdList.Add(key);
                    Logger.LogInformationalException(ex);
                    continue;
                }

                string value = fieldDict[key];
                List<String> multivalueString = null;
                // Multi-value list and string fields expect the value to be a JSON array of
                // strings; each entry longer than field.Length is cut and the key is reported
                // once, so with Length 5, ["abcdefg","xy"] becomes ["abcde","xy"].
                if (field.IsMultiValue)
                {
                    if (field.FieldType == FieldType.List ||
                        field.FieldType == FieldType.String)
                    {
                        try
                        {
                            multivalueString = jsSerializer.Deserialize<List<string>>(value);
                            bool truncatedValue = false;
                            for (int i = 0; i < multivalueString.Count; i++)
                            {
                                if (multivalueString[i].Length > field.Length)
                                {
                                    multivalueString[i] = multivalueString[i].Substring(0, field.Length);
                                    truncatedValue = true;
                                }
                            }
                            if (truncatedValue)
                            {
                                invalidValuesList.Add(key);
                            }
                        }
                        catch (Exception ex)
                        {
                            // If the array does not parse, multivalueString stays null and the
                            // value goes through the single-value path below.
                            Logger.LogInformationalException(ex);
                        }
                    }
                }

                if (multivalueString != null)
                {
                    fieldCollection[field.Name] = multivalueString;
                }
                else
                {
                    object singlevalueObject = null;
                    try
                    {
                        // A value that cannot be converted is reported as invalid and the field is
                        // left out of the collection.
                        singlevalueObject = MetadataSerializer.GetFieldObject(value, field.FieldType);
                    }
                    catch (Exception ex)
                    {
                        invalidValuesList.Add(key);
                        Logger.LogInformationalException(ex);
                    }

                    if (singlevalueObject != null)
                    {
                        if (field.FieldType == FieldType.List ||
                            field.FieldType == FieldType.String)
                        {
                            string valueString = (string)singlevalueObject;
                            // An over-long single list or string value is cut to field.Length and
                            // reported, but the cut value is still written.
                            if (valueString.Length > field.Length)
                            {
                                valueString = valueString.Substring(0, field.Length);
                                invalidValuesList.Add(key);
                            }

                            fieldCollection[field.Name] = valueString;
                        }
                        else if (field.FieldType == FieldType.Time)
                        {
                            // Time fields turn the DateTime produced by the serializer into a
                            // TimeOfDay.
                            fieldCollection[field.Name] = Obnevio.RepositoryAccess.Common.TimeOfDay.FromDateTime((DateTime)singlevalueObject);
                        }
                        else
                        {
                            fieldCollection[field.Name] = singlevalueObject;
                        }
                    }
                }
            }

            if (invalidIdList.Count > 0)
            {
                invalidFieldIds = jsSerializer.Serialize(invalidIdList);
            }
            if (invalidValuesList.Count > 0)
            {
                invalidFieldValues = jsSerializer.Serialize(invalidValuesList);
            }

            return Tuple.Create(fieldCollection, invalidFieldIds, invalidFieldValues);
        }

        /// <summary>
        /// Looks the name up in the current HTTP session's connection manager and returns null when
        /// the manager holds no repositories.
        /// </summary>
        private static WARepository GetRepository(string repoNameInput)
        {
            ConnectionManager conManager = WebAccessSession.GetSessionObject(HttpContext.Current.Session).ConnectionManager;
            WARepository warepo = null;

            if (conManager.HasRepositories())
            {
                warepo = conManager.GetRepositoryByName(repoNameInput, false);
            }

            return warepo;
        }

        /// <summary>
        /// returns a error message given an exception
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        private static String GetErrorMessage(Exception ex)
        {
            return Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(ex).Message;
        }

        /// <summary>
        /// Logs the session out of the named repository, then abandons its web storage and
        /// long-poll queue; any exception is logged and swallowed so the caller's error handling
        /// can go on.
        /// </summary>
        private static void Logout(String rName)
        {
            try
            {
                WebAccessSession.LogoutSession(HttpContext.Current.Session.SessionID, rName);
                WARepository repo = GetRepository(rName);
                WebAccessSession.AbandonSession(repo.WebStorage, repo.GetLongPollMessageQueue());
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
            }
        }
    }
}
