using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;

using Obnevio.RepositoryAccess;
using TemplateInfo = Obnevio.RepositoryAccess.TemplateInfo;
using Obnevio.DocumentServices;
using Obnevio.Workflow.BusinessProcess;
using Obnevio.Workflow.BusinessProcess.Security;

using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UserSettings;
using SearchCommon = Obnevio.WebAccess.Common.FuzzyTypeTranslation;
using UploadToken = Obnevio.WebAccess.Common.Util.Token;

namespace Obnevio.WebAccess.App_Services
{
    /// <summary>
    /// Web service used by the connector to work with a repository.
    /// </summary>
    [WebService(Namespace = "http://www.docvendor.example/webservices/webaccess8/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class ConnectorIntegrationService : System.Web.Services.WebService
    {
        /// <summary>
        /// The feature rights value that stands for every right.
        /// </summary>
        private const FeatureRights AllFeatureRights = (FeatureRights)int.MaxValue;

        /// <summary>
        /// The name option used when deleting a document that failed to be created.
        /// </summary>
        private const EntryNameOption DeleteEntryOption = (EntryNameOption)32;

        /// <summary>
        /// Gets the WebAccess version.
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public string GetWebAccessVersion()
        {
            CallTracer.GetCallTracer().TraceMethod();
            return Global.WebAccessVersionString;
        }

        /// <summary>
        /// The LoginInfo class has all the information you need after login.
        /// </summary>
        public class LoginInfo
        {
            /// <summary>
            /// The version of WebAccess server.
            /// </summary>
            public string WAVersion;

            /// <summary>
            /// The feature rights the current session user has.
            /// </summary>
            public Obnevio.RepositoryAccess.FeatureRights UserFeatureRights;

            /// <summary>
            /// Int representation of features rights (for Repository Navigator compatibility)
            /// </summary>
            public int UserFeatureRightsInt;
        }

        /// <summary>
        /// Login into a repository.
        /// </summary>
        /// <param name="repositoryName">The name of the repository to connect. </param>
        /// <param name="userName">The username. Pass null to attempt autologon. </param>
        /// <param name="password">The password. </param>
        /// <param name="connectorVersion">The version of the Connector.</param>
        /// <returns>
        /// A structure containing the login information.
        /// </returns>
        [WebMethod(EnableSession = true)]
        public LoginInfo Login(string repositoryName, string userName, string password, string connectorVersion)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    // The repository object is fetched before logging in because LoginCredentials
                    // needs one to authenticate against. The autologon branch identifies the
                    // repository by name only.
                    ConnectionManager cm = ConnectionManager.GetConnectionManager(Session);
                    WARepository repo = cm.GetNewRepositoryByName(repositoryName);
                    // A null or empty user name selects autologon. An empty string is treated
                    // exactly like null, so a caller cannot log in as a user whose name is blank.
                    if (string.IsNullOrEmpty(userName))
                    {
                        cm.AutoLogon(repositoryName, HttpContext.Current, true, null);
                    }
                    else
                    {
                        cm.LoginCredentials(repo, userName, password, HttpContext.Current.Request, HttpContext.Current.Response);
                    }

                    // The repository is fetched again after login, because the object taken before
                    // login may not hold the session that login created. The feature rights must
                    // come from the logged-in session.
                    repo = cm.GetRepositoryByName(repositoryName, verifyRepositoryNameMatch: false);
                    // The filtered rights and the raw integer rights are reported separately.
                    // UserFeatureRightsInt holds the unfiltered server value, including bits that
                    // have no enum member.
                    FeatureRights rights = GetFilteredFeatureRights(repo.SessionAdapter.FeatureRights);
                    return new LoginInfo()
                    {
                        WAVersion = Global.WebAccessVersionString,
                        UserFeatureRights = rights,
                        UserFeatureRightsInt = (int)repo.SessionAdapter.FeatureRights // For Repository Navigator compatibility
                    };
                }
                catch (Exception ex)
                {
                    // Every web method rethrows through ErrorHandler.Standardize, so clients
                    // receive one consistent fault shape instead of whatever exception type the
                    // repository layer raised.
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }

        /// <summary>
        /// Reduces the server's rights value to the bits named in FeatureRights, so the connector
        /// only sees rights it can recognise. The one exception is the all-rights value,
        /// int.MaxValue, which is passed back unchanged. For example, if the server returns a value
        /// whose set bits are ImportDocuments, QueryDatabase and one bit that has no enum member,
        /// the result keeps ImportDocuments and QueryDatabase and drops the unnamed bit.
        /// </summary>
        private static FeatureRights GetFilteredFeatureRights(FeatureRights rights)
        {
            FeatureRights targetRights = 0;
            // An exact match is needed here. Running the all-rights value through the loop below
            // would shrink it to the OR of the named members, and callers comparing against
            // AllFeatureRights would then see a user who lacks some rights.
            if (rights == AllFeatureRights)
            {
                // A user holding every right keeps them all
                return AllFeatureRights;
            }

            // Copy each individual right the user holds
            foreach (FeatureRights feature in Enum.GetValues(typeof(FeatureRights)))
            {
                // The all-rights member is skipped because ORing in (rights & AllFeatureRights)
                // would copy every bit of rights, unnamed ones included, and undo the filtering.
                if (feature != AllFeatureRights)
                {
                    // Enum members that combine several bits are harmless here: the AND keeps only
                    // the bits the user really holds, and OR is idempotent.
                    targetRights |= (rights & feature);
                }
            }
            
            return targetRights;
        }

        /// <summary>
        /// Logout from LFWebAccess.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public void Logout()
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug())
            {
                try
                {
                    // The web access session is logged out before the connection manager session.
                    // If the first step throws, the method rethrows at once and the second step is
                    // never reached.
                    WebAccessSession.LogoutSession(this.Session.SessionID, null);
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }

                // This is a separate try block so that a failure here is reported on its own,
                // distinct from a failure of the web access logout above.
                try
                {
                    ConnectionManager.LogoutSession(this.Session.SessionID);
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }

        /// <summary>
        /// The LFServerInfo class has all the information you need about
        /// the Obnevio Server that the current session is connected to.
        /// </summary>
        public class LFServerInfo
        {
            /// <summary>
            /// The hostname of the Obnevio Server.
            /// </summary>
            public string Hostname;

            /// <summary>
            /// The port number of the Obnevio Server.
            /// </summary>
            public int Port;

            /// <summary>
            /// The version of the Obnevio Server.
            /// </summary>
            public string Version;
        }

        /// <summary>
        /// Gets information about the Obnevio Server that the current session is connected to.
        /// </summary>
        /// <param name="repositoryName">Name of the repository on the Obnevio server to connect to.</param>
        /// <returns></returns>
        [WebMethod(EnableSession = true)]
        public LFServerInfo GetLFServerInfo(string repositoryName)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    // Connect to the Obnevio Server
                    WARepository repo = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repositoryName);
                    // The connection is checked explicitly because this method only reads server
                    // properties and would not otherwise touch the session.
                    repo.CheckConnected();

                    LFServerInfo serverInfo = new LFServerInfo();
                    serverInfo.Hostname = repo.Server.Name;
                    serverInfo.Port = repo.Server.Port;
                    serverInfo.Version = repo.Server.Version;

                    return serverInfo;
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }

        /// <summary>
        /// A structure containing a field's name and value (to be used for creating new entries).
        /// </summary>
        public class WAFieldValue
        {
            /// <summary>
            /// The field's name.
            /// </summary>
            public string fieldName;

            /// <summary>
            /// The field's value(s)
            /// </summary>
            public Object[] fieldValue;
        }

        /// <summary>
        /// Create a document at path, in volume, with the specified fields and template.
        /// </summary>
        /// <param name="repositoryName">The repository name.</param>
        /// <param name="name">The name of the new entry.</param>
        /// <param name="path">The path of the new entry.</param>
        /// <param name="createPath">A flag specifying whether to create the path <paramref name="path"/> if it
        /// does not already exist.</param>
        /// <param name="volumeId">The ID of volume on which to create a new document, or 0 to create on the default volume.</param>
        /// <param name="templateId">The ID of the template to associate to the new document, or 0 to create a new document without a template.</param>
        /// <param name="fieldValues">An array of field name/value pairs on the document.</param>
        /// <returns>Returns the ID of the newly created document.</returns>
        [WebMethod(EnableSession = true)]
        public int CreateDocument(string repositoryName, string name, string path, bool createPath, int volumeId, int templateId, List<WAFieldValue> fieldValues)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    // Connect to the Obnevio Server
                    WARepository repo = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repositoryName);

                    // The DocumentInfo returned by the helper is owned by this method and is
                    // disposed here. Only its ID leaves the service.
                    using (var doc = CreateDocumentHelper(name, path, createPath, volumeId, templateId, fieldValues, repo))
                    {
                        return doc.Id;
                    }
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }

        /// <summary>
        /// Create a document at path, in volume, with the specified fields and template.
        /// </summary>
        /// <param name="name">The name of the new entry.</param>
        /// <param name="path">The path of the new entry.</param>
        /// <param name="createPath">A flag specifying whether to create the path <paramref name="path"/> if it
        /// does not already exist.</param>
        /// <param name="volumeId">The ID of volume on which to create a new document, or 0 to create on the default volume.</param>
        /// <param name="templateId">The ID of the template to associate to the new document, or 0 to create a new document without a template.</param>
        /// <param name="fieldValues">An array of field name/value pairs on the document.</param>
        /// <param name="repo">The <see cref="WARepository"/> object that represents the current repository session.</param>
        /// <returns>The new document with fields set.</returns>
        private static Obnevio.RepositoryAccess.DocumentInfo CreateDocumentHelper(string name, string path, bool createPath, int? volumeId, int? templateId, IEnumerable<WAFieldValue> fieldValues, WARepository repo)
        {
            // Create and save the new document
            FolderInfo newEntryParent = GetParentFolder(repo, path, createPath);
            // The document is created on the server right away, in Create, before any template or
            // fields are applied. That is why any later failure must delete it, or an orphaned
            // empty document would be left behind.
            DocumentInfo newDoc = new DocumentInfo(repo.Session);
            // A volume ID of zero or less, or no value at all, means the default volume. Only a
            // positive ID is looked up, and the lookup uses the volume's name, because Create
            // takes a volume name rather than an ID.
            if (volumeId.HasValue && volumeId.Value > 0)
            {
                VolumeInfo volInfo = Obnevio.RepositoryAccess.Volume.GetInfo(volumeId.Value, repo.Session);
                // AutoNumber lets the server rename the document when the name is already taken in
                // the folder, so a duplicate name does not make the call fail. Because of this,
                // the stored name can differ from the name passed in.
                newDoc.Create(newEntryParent, name, volInfo.Name, EntryNameOption.AutoRename);
            }
            else
            {
                newDoc.Create(newEntryParent, name, EntryNameOption.AutoRename);
            }

            // Everything after Create sits inside this try block so that the catch below can
            // remove the half-built document.
            try
            {
                bool needSave = false;
                TemplateInfo template = null;

                // Set template if necessary (this must be done before setting fields)
                if (templateId.HasValue && templateId.Value > 0)
                {
                    template = Obnevio.RepositoryAccess.Template.GetInfo(templateId.Value, repo.Session);
                    newDoc.SetTemplate(template.Name);
                    needSave = true;
                }

                // Set the fields if necessary
                if (fieldValues != null)
                {
                    FieldValueCollection fvc = new FieldValueCollection();
                    foreach (WAFieldValue wavof in fieldValues)
                    {
                        // An entry with an empty value array is skipped completely, so the field
                        // is not written at all. An entry whose values are all null or empty still
                        // produces one placeholder row, as handled below.
                        if ((wavof.fieldValue.Length >= 1))
                        {
                            // Row numbers and null values are a tricky case, because
                            // null values are not allowed, but row numbers cannot be
                            // generated without a null value.

                            // Generate an array values, with possible null fillers
                            List<object> outputFieldValues = new List<object>();
                            List<int> outputRowNumbers = new List<int>();
                            // Row numbers are 1-based positions in the array the caller sent, so a
                            // value keeps its position even after nulls are dropped. For example,
                            // ["a", "", "c"] writes the values [a, c] with row numbers [1, 3].
                            for (int i = 0; i < wavof.fieldValue.Length; i++)
                            {
                                bool isNull = false;
                                if (wavof.fieldValue[i] == null)
                                {
                                    // This is here because very old .NET 1.1 clients used strings
                                    isNull = true;
                                }
                                else if (wavof.fieldValue[i] is string && string.IsNullOrEmpty((string)wavof.fieldValue[i]))
                                {
                                    // Treat the empty string that is passed in
                                    // as a placeholder for null
                                    isNull = true;
                                }

                                if (!isNull)
                                {
                                    outputFieldValues.Add(wavof.fieldValue[i]);
                                    // The +1 converts the 0-based array index into the 1-based row
                                    // number the repository uses.
                                    outputRowNumbers.Add(i + 1);
                                }
                            }

                            // Write the actual values.  If the resulting value list
                            // is empty, write out a lone null value so that the correct
                            // number of rows are still written out.
                            if (outputFieldValues.Count == 0)
                            {
                                outputFieldValues.Add(string.Empty);
                                outputRowNumbers.Add(1);
                            }
                            fvc.AppendValues(wavof.fieldName, outputFieldValues.ToArray());

                            // Set explicit row numbers if writing a multivalue
                            // single-instance field with template
                            if ((template != null) && (template.PositionOfField(wavof.fieldName) > 0) && (template.GetFieldGroupId(wavof.fieldName) > 0))
                            {
                                fvc.SetFieldRowNumbers(wavof.fieldName, outputRowNumbers);
                            }
                        }
                    }

                    // All collected fields are written in one call. A fieldValues list that is not
                    // null but empty still marks the document for saving.
                    newDoc.SetFieldValues(fvc);
                    needSave = true;
                }

                // If either the template or the fields were set, save
                if (needSave)
                {
                    newDoc.Save();
                }
            }
            catch (Exception exc)
            {
                // Attempt to delete the created document on error
                try
                {
                    // The ID and session are read from the document object because it has already
                    // been created on the server at this point, even if the code failed to set it
                    // up fully.
                    Obnevio.RepositoryAccess.Entry.Delete(newDoc.Id, DeleteEntryOption, newDoc.Session);
                }
                catch (Exception innerError)
                {
                    Obnevio.WebAccess.Common.Logger.LogInformationalException(innerError);
                }

                // The original exception is rethrown so the caller sees why the create failed and
                // not the outcome of the cleanup.
                throw exc;
            }

            // The caller owns the returned document and must dispose of it. Every caller in this
            // class wraps it in a using block, or disposes of it in a finally block.
            return newDoc;
        }

        /// <summary>
        /// Imports a multi-page image document at path, in volume, with the specified fields and template.
        /// The image data (encoded in a format that the Obnevio client supports) for each page should
        /// be exported to the specified directory.
        /// </summary>
        /// <param name="repositoryName">The repository name.</param>
        /// <param name="name">The name of the new entry.</param>
        /// <param name="path">The path of the new entry.</param>
        /// <param name="createPath">A flag specifying whether to create the path <paramref name="path"/> if it
        /// does not already exist.</param>
        /// <param name="volumeId">The ID of volume on which to create a new document, or 0 to create on the default volume.</param>
        /// <param name="templateId">The ID of the template to associate to the new document, or 0 to create a new document without a template.</param>
        /// <param name="fieldValues">An array of field name/value pairs on the document.</param>
        /// <param name="pageData">The data (encoded in a format supported by the Obnevio client).</param>
        /// <returns>Returns the ID of the newly created document</returns>
        [WebMethod(EnableSession = true)]
        public int ImportImages(string repositoryName, string name, string path, bool createPath,
            int volumeId, int templateId, List<WAFieldValue> fieldValues, byte[] pageData)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    // Connect to the Obnevio Server
                    WARepository repo = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repositoryName);
                    // Every import method checks the ImportDocuments right itself before creating
                    // anything. Without this check the document would be created first and could
                    // then be left behind when a later step was refused.
                    if (!repo.SessionAdapter.HasAllFeatureRights(FeatureRights.ImportDocuments))
                    {
                        throw new Exception("Access denied.");
                    }
                    // The settings are read once, at the start. Both the recompression choice and
                    // the OCR decision after import come from this one snapshot.
                    var settings = repo.SettingsCache.GetUserSettings(repo, true);

                    // Create the new document without importing, 
                    // recompressing, or performing OCR, since the 
                    // page data is not available yet.
                    int docId = 0;
                    // The document is created with its metadata first and filled with pages
                    // afterwards. If the image import fails, the document created here is not
                    // deleted by this method.
                    using (Obnevio.RepositoryAccess.DocumentInfo doc = CreateDocumentHelper(name, path, createPath,
                        volumeId, templateId, fieldValues, repo))
                    {
                        // Image the document for the page data
                        using (Stream payload = new MemoryStream(pageData))
                        {
                            DocumentImporter docImporter = new DocumentImporter();
                            docImporter.Document = doc;
                            // Recompression is opt-in per user, and the JPEG quality is only
                            // applied when it is on.
                            if (settings.ImportRecompressToJpeg)
                            {
                                docImporter.RecompressImages = true;
                                docImporter.JpegQualityLevel = settings.ImportJpegCompressionQuality;
                            }
                            docImporter.ImportImages(payload);
                        }
                        // The ID is captured inside the using block so it is still available after
                        // the document has been disposed, for the OCR step and the return value.
                        docId = doc.Id;
                    }

                    // Perform OCR now that this document is actually on the server
                    // (since serial import in web mode is not supported).
                    if (settings.ExtractEdocTextOnImport &&
                        WAConfigHelper.GetConfiguration().DistributedComputingClusterSettings.Enabled)
                    {
                        // Any failure here is swallowed inside SendImagesToDCC, so the import
                        // still reports success even when OCR could not be queued.
                        SendImagesToDCC(repo, docId);
                    }

                    return docId;
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }

        /// <summary>
        /// Imports a multi-page image document at path, in volume, with the specified fields and template.
        /// The file must first be uploaded using UploadFile().  After
        /// calling this method the upload file will no longer be available.
        /// </summary>
        /// <param name="repositoryName">The repository name.</param>
        /// <param name="name">The name of the new entry.</param>
        /// <param name="path">The path of the new entry.</param>
        /// <param name="createPath">A flag specifying whether to create the path <paramref name="path"/> if it
        /// does not already exist.</param>
        /// <param name="volumeId">The ID of volume on which to create a new document, or 0 to create on the default volume.</param>
        /// <param name="templateId">The ID of the template to associate to the new document, or 0 to create a new document without a template.</param>
        /// <param name="fieldValues">An array of field name/value pairs on the document.</param>
        /// <param name="fileToken">The file token of the Tagged Image File document.</param>
        /// <returns>Returns the ID of the newly created document</returns>
        [WebMethod(EnableSession = true)]
        public int ImportUploadedImages(string repositoryName, string name, string path, bool createPath,
            int volumeId, int templateId, List<WAFieldValue> fieldValues, string fileToken)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    // Connect to the Obnevio Server
                    WARepository repo = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repositoryName);
                    if (!repo.SessionAdapter.HasAllFeatureRights(FeatureRights.ImportDocuments))
                    {
                        throw new Exception("Access denied.");
                    }
                    var settings = repo.SettingsCache.GetUserSettings(repo, true);

                    // Create the new document without importing, 
                    // recompressing, or performing OCR, since the 
                    // file cannot be securely accessed yet.
                    int docId = 0;
                    using (Obnevio.RepositoryAccess.DocumentInfo doc = CreateDocumentHelper(name, path, createPath,
                        volumeId, templateId, fieldValues, repo))
                    {
                        DocumentImporter docImporter = new DocumentImporter();
                        docImporter.Document = doc;
                        if (settings.ImportRecompressToJpeg)
                        {
                            docImporter.RecompressImages = true;
                            docImporter.JpegQualityLevel = settings.ImportJpegCompressionQuality;
                        }

                        // The token must come from UploadFile or UploadFileChunk in the same
                        // service. A token for a file that no longer exists gives an empty path,
                        // which is turned into a localized "not found" error below.
                        string uploadedFilePath = UploadManager.GetReadOnlyFilePath(UploadToken.Parse(fileToken));
                        if (string.IsNullOrEmpty(uploadedFilePath))
                        {
                            throw new Exception(Resources.StringTable.GetString("UPLOADED_FILE_NOT_FOUND"));
                        }

                        // NOTE: This will delete the file when it is done being imported
                        docImporter.ImportImages(uploadedFilePath);
                        docId = doc.Id;
                    }

                    // Perform OCR now that this document is actually on the server
                    // (since serial import in web mode is not supported).
                    if (settings.ExtractEdocTextOnImport &&
                        WAConfigHelper.GetConfiguration().DistributedComputingClusterSettings.Enabled)
                    {
                        SendImagesToDCC(repo, docId);
                    }

                    return docId;
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }

        /// <summary>
        /// Queues OCR for every page of one document on the distributed computing cluster and
        /// records the job so its status can be followed later. Nothing here is allowed to fail the
        /// import that called it.
        /// </summary>
        private static void SendImagesToDCC(WARepository repo, int docId)
        {
            try
            {
                // The user settings are read again instead of being passed in, so the OCR options
                // match what the cache holds at the time of queuing.
                WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
                Obnevio.DistributedProcessing.Common.JobId jobId =
                    repo.OcrManager.OcrAllPages(repo, settings, docId.ToString());
                // The document is reopened by ID to get its page count, because the caller's
                // DocumentInfo has already been disposed by the time this runs.
                DocumentInfo doc = Document.GetDocumentInfo(docId, repo.Session);
                DPSJobStatusInfo ji = new DPSJobStatusInfo(
                    jobId, DateTime.UtcNow, new List<int>() { docId }, doc.PageCount);
                DPSOCRSavedJobs jobManager = new DPSOCRSavedJobs(
                    repo.OcrManager.DpsNodeID.HostName, repo);
                jobManager.Add(ji);
                // Add only stages the job. Update writes the saved job list back through the
                // repository, so both calls are needed for the job to persist.
                jobManager.Update(repo);
            }
            catch (Exception e)
            {
                // Failure to send the images to the DCC is non-fatal
                Obnevio.WebAccess.Common.Logger.LogInformationalException(e);
            }
        }

        /// <summary>
        /// Imports a document at path, in volume, with the specified fields and template.
        /// The page data in this method must be native text, in a format that the Obnevio
        /// client supports; that is, any text that can be shown in an annotation on the client.
        /// An example is RTF data.
        /// </summary>
        /// <param name="repositoryName">The repository name.</param>
        /// <param name="name">The name of the new entry.</param>
        /// <param name="path">The path of the new entry.</param>
        /// <param name="createPath">A flag specifying whether to create the path <paramref name="path"/> if it
        /// does not already exist.</param>
        /// <param name="volumeId">The ID of volume on which to create a new document, or 0 to create on the default volume.</param>
        /// <param name="templateId">The ID of the template to associate to the new document, or 0 to create a new document without a template.</param>
        /// <param name="fieldValues">An array of field name/value pairs on the document.</param>
        /// <param name="pageData">The data (encoded in a format supported by the Obnevio client).</param>
        /// <returns>Returns the ID of the newly created document</returns>
        [WebMethod(EnableSession = true)]
        public int ImportText(string repositoryName, string name, string path, bool createPath,
            int volumeId, int templateId, List<WAFieldValue> fieldValues, byte[] pageData)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    // Connect to the Obnevio Server
                    WARepository repo = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repositoryName);
                    if (!repo.SessionAdapter.HasAllFeatureRights(FeatureRights.ImportDocuments))
                    {
                        throw new Exception("Access denied.");
                    }

                    // Create the new document
                    using (Obnevio.RepositoryAccess.DocumentInfo doc = CreateDocumentHelper(name, path, createPath,
                        volumeId, templateId, fieldValues, repo))
                    {
                        // Import
                        using (Stream payload = new MemoryStream(pageData))
                        {
                            DocumentImporter docImporter = new DocumentImporter();
                            docImporter.Document = doc;
                            docImporter.ImportText(payload);
                        }

                        return doc.Id;
                    }
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }

        /// <summary>
        /// Imports a document at path, in volume, with the specified fields and template.
        /// The page data in this method must be native text, in a format that the Obnevio
        /// client supports; that is, any text that can be shown in an annotation on the client.
        /// An example is RTF data.
        /// </summary>
        /// <param name="repositoryName">The repository name.</param>
        /// <param name="name">The name of the new entry.</param>
        /// <param name="path">The path of the new entry.</param>
        /// <param name="createPath">A flag specifying whether to create the path <paramref name="path"/> if it
        /// does not already exist.</param>
        /// <param name="volumeId">The ID of volume on which to create a new document, or 0 to create on the default volume.</param>
        /// <param name="templateId">The ID of the template to associate to the new document, or 0 to create a new document without a template.</param>
        /// <param name="fieldValues">An array of field name/value pairs on the document.</param>
        /// <param name="fileToken">The file token of the Tagged Image File document.</param>
        /// <returns>Returns the ID of the newly created document</returns>
        [WebMethod(EnableSession = true)]
        public int ImportUploadedText(string repositoryName, string name, string path, bool createPath,
            int volumeId, int templateId, List<WAFieldValue> fieldValues, string fileToken)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    // Connect to the Obnevio Server
                    WARepository repo = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repositoryName);
                    if (!repo.SessionAdapter.HasAllFeatureRights(FeatureRights.ImportDocuments))
                    {
                        throw new Exception("Access denied.");
                    }

                    // Create the new document
                    using (Obnevio.RepositoryAccess.DocumentInfo doc = CreateDocumentHelper(name, path, createPath,
                        volumeId, templateId, fieldValues, repo))
                    {
                        DocumentImporter docImporter = new DocumentImporter();
                        docImporter.Document = doc;

                        // The document is created before the upload token is resolved, so a
                        // missing upload leaves an empty document behind.
                        string uploadedFilePath = UploadManager.GetReadOnlyFilePath(UploadToken.Parse(fileToken));
                        if (string.IsNullOrEmpty(uploadedFilePath))
                        {
                            throw new Exception(Resources.StringTable.GetString("UPLOADED_FILE_NOT_FOUND"));
                        }

                        // NOTE: This will delete the file when it is done being imported
                        docImporter.ImportText(uploadedFilePath);

                        return doc.Id;
                    }
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }

        /// <summary>
        /// Imports a document.  The data will be imported into the first
        /// edoc page, replacing the contents.
        /// </summary>
        /// <param name="repositoryName">The repository name.</param>
        /// <param name="name">The name of the new entry.</param>
        /// <param name="path">The path of the new entry.</param>
        /// <param name="createPath">A flag specifying whether to create the path <paramref name="path"/> if it
        /// does not already exist.</param>
        /// <param name="volumeId">The ID of volume on which to create a new document, or 0 to create on the default volume.</param>
        /// <param name="templateId">The ID of the template to associate to the new document, or 0 to create a new document without a template.</param>
        /// <param name="fieldValues">An array of field name/value pairs on the document.</param>
        /// <param name="mimeType">The MIME type of the edoc data.</param>
        /// <param name="edocData">The edoc to import</param>
        /// <returns>Returns the ID of the newly created document.</returns>
        [WebMethod(EnableSession = true)]
        public int ImportEdoc(string repositoryName, string name, string path, bool createPath, int volumeId, int templateId, List<WAFieldValue> fieldValues,
            string mimeType, byte[] edocData)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    // Connect to the Obnevio Server
                    WARepository repo = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repositoryName);
                    if (!repo.SessionAdapter.HasAllFeatureRights(FeatureRights.ImportDocuments))
                    {
                        throw new Exception("Access denied.");
                    }

                    // The extension is captured from the original name before HandleExtension may
                    // remove it. The document stores the extension separately from its display
                    // name, so both pieces are needed.
                    string fileExtension = System.IO.Path.GetExtension(name);
                    // Depending on the user's settings, the visible name may lose its extension.
                    // The Extension property set below always gets the original extension.
                    name = HandleExtension(name, repo);

                    using (Obnevio.RepositoryAccess.DocumentInfo newDoc = CreateDocumentHelper(name, path, createPath, volumeId, templateId, fieldValues, repo))
                    {
                        // Import
                        using (Stream payload = new MemoryStream(edocData))
                        {
                            DocumentImporter docImporter = new DocumentImporter();
                            docImporter.Document = newDoc;
                            // The edoc data replaces the contents of the document's first
                            // electronic page. The MIME type comes from the caller and is not
                            // checked here.
                            docImporter.ImportEdoc(mimeType, payload);
                        }
                        newDoc.Extension = fileExtension;
                        // Setting Extension only changes the object in memory, so this second save
                        // is needed even though the create helper may already have saved.
                        newDoc.Save();

                        // Text extraction runs after the save, so the extension it checks is the
                        // one stored on the document.
                        if (repo.SettingsCache.GetUserSettings(repo, true).ExtractEdocTextOnImport)
                        {
                            // A failure to extract text is logged inside ExtractEdocText and does
                            // not undo the import.
                            ExtractEdocText(repo, newDoc);
                        }

                        return newDoc.Id;
                    }
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }

        /// <summary>
        /// Imports a document.  The data will be imported into the first
        /// edoc page, replacing the contents.  The file must first be
        /// uploaded using UploadFile().  After calling this method the
        /// upload file will no longer be available.
        /// </summary>
        /// <param name="repositoryName">The repository name.</param>
        /// <param name="name">The name of the new entry.</param>
        /// <param name="path">The path of the new entry.</param>
        /// <param name="createPath">A flag specifying whether to create the path <paramref name="path"/> if it
        /// does not already exist.</param>
        /// <param name="volumeId">The ID of volume on which to create a new document, or 0 to create on the default volume.</param>
        /// <param name="templateId">The ID of the template to associate to the new document, or 0 to create a new document without a template.</param>
        /// <param name="fieldValues">An array of field name/value pairs on the document.</param>
        /// <param name="mimeType">The MIME type of the edoc data.</param>
        /// <param name="fileToken">The token of the file representing the edoc to import.</param>
        /// <returns>Returns the ID of the newly created document.</returns>
        [WebMethod(EnableSession = true)]
        public int ImportUploadedEdoc(string repositoryName, string name, string path, bool createPath,
            int volumeId, int templateId, List<WAFieldValue> fieldValues, string mimeType, string fileToken)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    // Connect to the Obnevio Server
                    WARepository repo = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repositoryName);
                    if (!repo.SessionAdapter.HasAllFeatureRights(FeatureRights.ImportDocuments))
                    {
                        throw new Exception("Access denied.");
                    }

                    string fileExtension = System.IO.Path.GetExtension(name);
                    name = HandleExtension(name, repo);
                    using (Obnevio.RepositoryAccess.DocumentInfo newDoc = CreateDocumentHelper(name, path, createPath, volumeId, templateId, fieldValues, repo))
                    {
                        // Import
                        DocumentImporter docImporter = new DocumentImporter();
                        docImporter.Document = newDoc;
                        string uploadedFilePath = UploadManager.GetReadOnlyFilePath(UploadToken.Parse(fileToken));
                        if (string.IsNullOrEmpty(uploadedFilePath))
                        {
                            throw new Exception(Resources.StringTable.GetString("UPLOADED_FILE_NOT_FOUND"));
                        }
                        // Unlike the image and text paths, edoc import from an upload has no
                        // comment about the uploaded file being removed. The service doc says the
                        // upload is no longer available after this call.
                        docImporter.ImportEdoc(mimeType, uploadedFilePath);
                        newDoc.Extension = fileExtension;
                        newDoc.Save();

                        if (repo.SettingsCache.GetUserSettings(repo, true).ExtractEdocTextOnImport)
                        {
                            ExtractEdocText(repo, newDoc);
                        }

                        return newDoc.Id;
                    }
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }

        /// <summary>
        /// Extracts searchable text from a document's electronic file when a text extractor for its
        /// extension is installed. When none is installed, the fact is logged at verbose level and
        /// nothing else happens. Any exception is logged and swallowed, so import callers never
        /// fail because of text extraction.
        /// </summary>
        private static void ExtractEdocText(WARepository repo, Obnevio.RepositoryAccess.DocumentInfo doc)
        {
            try
            {
                using (TextExtractionWrapper extWrapper = new TextExtractionWrapper())
                {
                    // Support is decided only by the document's stored extension. A document whose
                    // extension is null or empty gets the "no extension" message instead of the
                    // formatted one.
                    if (extWrapper.IsExtensionSupported(doc.Extension))
                    {
                        extWrapper.Extract(doc, false);
                    }
                    else
                    {
                        string extNotSupportedFormat = Resources.StringTable.GetString("TEXT_EXTRACT_IFILTER_NOT_INSTALLED_EXT");
                        string extNotSupportedNoExt = Resources.StringTable.GetString("TEXT_EXTRACT_IFILTER_NOT_INSTALLED_NO_EXT");
                        string sExtNotSupported =
                            (string.IsNullOrEmpty(doc.Extension)) ? extNotSupportedNoExt : string.Format(extNotSupportedFormat, doc.Extension);
                        Logger.LogMessage(Logger.LogLevel.ImportantVerbose, sExtNotSupported);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
        }

        /// <summary>
        /// Removes everything from the last dot onward unless the user has chosen to keep edoc
        /// extensions. For example, "report.v2.pdf" becomes "report.v2". A name with no dot is left
        /// as it is, and ".profile" becomes an empty string.
        /// </summary>
        private static string HandleExtension(string name, WARepository repo)
        {
            WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
            if (!settings.RetainEdocFileExtensions)
            {
                int extensionDot = name.LastIndexOf('.');
                if (extensionDot > -1)
                {
                    // The extension separator was found, remove the extension
                    name = name.Substring(0, extensionDot);
                }
            }

            return name;
        }

        /// <summary>
        /// Uploads a file (in chunks) and returns a file token.
        /// </summary>
        /// <param name="repositoryName">The repository name</param>
        /// <param name="fileData">The chunk of data to write to the file.</param>
        /// <returns>The token for the file to write to (null for the first chunk)</returns>
        [WebMethod(EnableSession = true)]
        public string UploadFile(string repositoryName, byte[] fileData)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repositoryName);
                    repo.CheckConnected();

                    // Each call creates a new upload file tied to the current session ID and
                    // returns its token. This method cannot append to an existing upload;
                    // UploadFileChunk does that.
                    return UploadManager.CreateFile(HttpContext.Current.Session.SessionID, fileData).ToString();
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }

        /// <summary>
        /// Uploads a chunk to a file and returns a file token.
        /// </summary>
        /// <param name="repositoryName">The repository name</param>
        /// <param name="fileToken">The token for the file to write to (null for the first chunk).</param>
        /// <param name="fileData">The chunk of data to write to the file.</param>
        /// <returns>The file token that was passed in (or the new token if the first chunk was uploaded here).</returns>
        [WebMethod(EnableSession = true)]
        public string UploadFileChunk(string repositoryName, string fileToken, byte[] fileData)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    // Check the repository
                    WARepository repo = ConnectionManager.GetRepositoryHelper(System.Web.HttpContext.Current.Session, repositoryName);
                    repo.CheckConnected();

                    // A null or empty token starts a new upload with this chunk. Any other token
                    // appends the chunk to that file. Chunks are written in the order the calls
                    // arrive, so the client must send them one after another.
                    if (string.IsNullOrEmpty(fileToken))
                    {
                        return UploadManager.CreateFile(HttpContext.Current.Session.SessionID, fileData).ToString();
                    }
                    else
                    {
                        // The token returned by WriteFile is what the client uses for the next
                        // chunk. Per the doc comment it matches the token passed in.
                        return UploadManager.WriteFile(UploadToken.Parse(fileToken), fileData).ToString();
                    }
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }

        /// <summary>
        /// Removes a previously uploaded file (especially if the upload should be aborted).
        /// </summary>
        /// <param name="repositoryName">The repository name</param>
        /// <param name="fileToken">The file token returned when the upload operation began</param>
        /// <returns>True if the file was removed, false otherwise (for example if the file was not found)</returns>
        [WebMethod(EnableSession = true)]
        public bool RemoveUploadedFile(string repositoryName, string fileToken)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    // Check the repository
                    WARepository repo = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repositoryName);
                    repo.CheckConnected();

                    // Parse runs before the removal, so a token that cannot be parsed raises a
                    // fault instead of returning false.
                    return UploadManager.RemoveFile(UploadToken.Parse(fileToken));
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }

        /// <summary>
        /// Imports a document from an uploaded file.  The data will be imported into the first
        /// edoc page, replacing the contents.  After calling this method the upload file will
        /// no longer be available.
        /// </summary>
        /// <param name="repositoryName">The repository name.</param>
        /// <param name="name">The name of the new entry.</param>
        /// <param name="path">The path of the new entry.</param>
        /// <param name="createPath">A flag specifying whether to create the path <paramref name="path"/> if it
        /// does not already exist.</param>
        /// <param name="volumeId">The ID of volume on which to create a new document, or 0 to create on the default volume.</param>
        /// <param name="templateId">The ID of the template to associate to the new document, or 0 to create a new document without a template.</param>
        /// <param name="fieldValues">An array of field name/value pairs on the document.</param>
        /// <param name="uploadedFile">The file representing the edoc to import.</param>
        /// <param name="pdfPassword">The user or master password for a password-protected PDF.</param>
        /// <returns>Returns the ID of the newly created document.</returns>
        [WebMethod(EnableSession = true)]
        public int ImportUploadedPdf(string repositoryName, string name, string path, bool createPath,
            int volumeId, int templateId, List<WAFieldValue> fieldValues, string uploadedFile, string pdfPassword)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    // Connect to the Obnevio Server
                    WARepository repo = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repositoryName);
                    if (!repo.SessionAdapter.HasAllFeatureRights(FeatureRights.ImportDocuments))
                    {
                        throw new Exception("Access denied.");
                    }

                    // The upload is resolved before any document is created, so in this path a bad
                    // token creates no document.
                    string uploadedFilePath = UploadManager.GetReadOnlyFilePath(UploadToken.Parse(uploadedFile));
                    if (string.IsNullOrEmpty(uploadedFilePath))
                    {
                        throw new Exception(Resources.StringTable.GetString("UPLOADED_FILE_NOT_FOUND"));
                    }

                    return ProcessPdf(name, path, createPath, volumeId, templateId, fieldValues, uploadedFilePath, pdfPassword, repo);
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }

        /// <summary>
        /// Shared by both PDF entry points. It creates the document, then generates its pages from
        /// a PDF file on local disk. On failure the partly imported document is deleted. On success
        /// the document is disposed and only its ID is returned.
        /// </summary>
        private static int ProcessPdf(string name, string path, bool createPath, int volumeId, int templateId, 
            List<WAFieldValue> fieldValues, string uploadedFilePath, string pdfPassword, WARepository repo)
        {
            // The PDF path strips the name but never sets the Extension property, unlike the edoc
            // import paths.
            name = HandleExtension(name, repo);

            // Create the new document
            Obnevio.RepositoryAccess.DocumentInfo newDoc = CreateDocumentHelper(name, path, createPath,
                volumeId, templateId, fieldValues, repo);

            try
	        {
                // Import into the document
                Dictionary<string, string> parameters = PdfImporterManager.GetUserPdfImporterOptions(repo);
                var settings = repo.SettingsCache.GetUserSettings(repo, true);
                parameters["ImportAnnotations"] = settings.ConvertPdfAnnotationsOnImport ? "Yes" : "No";
                // The one password is offered as both the user password and the owner password, so
                // either kind of protected PDF can be opened with what the caller supplies. An
                // empty password leaves the stored options untouched.
                if (!string.IsNullOrEmpty(pdfPassword))
                {
                    parameters["UserPassword"] = pdfPassword;
                    parameters["OwnerPassword"] = pdfPassword;
                }

                bool stopThumbnailGeneration = false;
                int pagesProcessed = 0;
                // newDoc is passed by ref, so the helper may replace the reference. The return
                // value and the cleanup below both use whatever it holds afterwards.
                PdfImporterManager.GeneratePagesHelper(null, "ImportPDFFile", ref newDoc, uploadedFilePath,
                    parameters, delegate { }, null, ref stopThumbnailGeneration, ref pagesProcessed);

                return newDoc.Id;
            }
            catch (Exception)
            {
                // Delete the partially imported document
                newDoc.Delete();
                // Delete only marks the entry; the Save is what removes it on the server.
                newDoc.Save();
                // Setting the reference to null skips the Dispose in the finally block for a
                // document that has been deleted.
                newDoc = null;

                // Re-throw
                throw;
            }
            finally
            {
                if (newDoc != null)
                {
                    newDoc.Dispose();
                }
            }
        }

        /// <summary>
        /// Imports a document from an edoc.  The data will be imported into the first
        /// edoc page, replacing the contents.
        /// </summary>
        /// <param name="repositoryName">The repository name.</param>
        /// <param name="name">The name of the new entry.</param>
        /// <param name="path">The path of the new entry.</param>
        /// <param name="createPath">A flag specifying whether to create the path <paramref name="path"/> if it
        /// does not already exist.</param>
        /// <param name="volumeId">The ID of volume on which to create a new document, or 0 to create on the default volume.</param>
        /// <param name="templateId">The ID of the template to associate to the new document, or 0 to create a new document without a template.</param>
        /// <param name="fieldValues">An array of field name/value pairs on the document.</param>
        /// <param name="edocData">The edoc to import.</param>
        /// <param name="pdfPassword">The user or master password for a password-protected PDF.</param>
        /// <returns>Returns the ID of the newly created document.</returns>
        [WebMethod(EnableSession = true)]
        public int ImportPdf(string repositoryName, string name, string path, bool createPath,
            int volumeId, int templateId, List<WAFieldValue> fieldValues, byte[] edocData, string pdfPassword)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                // Prepare the PDF for use
                string tempFilePath = TempFileManager.GetLocalTempFilePath();
                try
                {
                    // Validate security rights
                    WARepository repo = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repositoryName);
                    if (!repo.SessionAdapter.HasAllFeatureRights(FeatureRights.ImportDocuments))
                    {
                        throw new Exception("Access denied.");
                    }

                    // The path is registered before the bytes are written, so the temp file
                    // manager knows about the file even if writing it fails halfway.
                    TempFileManager.AddPath(tempFilePath);
                    File.WriteAllBytes(tempFilePath, edocData);

                    return ProcessPdf(name, path, createPath, volumeId, templateId, fieldValues, tempFilePath, pdfPassword, repo);
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
                finally
                {
                    // Delete the temporary file
                    TempFileManager.RemovePath(tempFilePath);
                }
            }
        }
      
        /// <summary>
        /// Gets all available templates.
        /// </summary>
        /// <param name="repositoryName">The repository name.</param>
        /// <returns>Returns the list of templates.</returns>
        [WebMethod(EnableSession = true)]
        public List<WATemplateInfo> GetAllTemplates(string repositoryName)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    // Connect to the Obnevio Server
                    WARepository repo = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repositoryName);
                    return repo.FieldCache.GetAllTemplates(repo).Select((templateInfo) =>
                    {
                        return new WATemplateInfo(templateInfo);
                    }).ToList();
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }

        /// <summary>
        /// The TemplateDefinition class represents all the template information that WA returns to the client.
        /// </summary>
        public class TemplateDefinition
        {
            /// <summary>
            /// The template's id.
            /// </summary>
            public int id;

            /// <summary>
            /// The template's name.
            /// </summary>
            public string name;

            /// <summary>
            /// The array of field ids associated with this template.
            /// </summary>
            public int[] fields;

            /// <summary>
            /// Constructs an empty template definition.
            /// </summary>
            public TemplateDefinition()
            {
            }

            /// <summary>
            /// Constructs a template definition from a repository template.
            /// </summary>
            /// <param name="template">The template to copy.</param>
            public TemplateDefinition(TemplateInfo template)
            {
                this.id = template.Id;
                this.name = template.Name;
                // Field IDs keep the order in which the template lists its fields.
                this.fields = template.Fields.Select((field) =>
                {
                    return field.Id;
                }).ToArray();
            }
        }

        /// <summary>
        /// Gets the specified template definition.
        /// </summary>
        /// <param name="repositoryName">The repository name.</param>
        /// <param name="templateId">The template ID.</param>
        /// <returns>Returns the template with all attributes filled in.</returns>
        [WebMethod(EnableSession = true)]
        public TemplateDefinition GetTemplateDefinition(string repositoryName, int templateId)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    // Connect to the Obnevio Server
                    WARepository repo = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repositoryName);
                    return new TemplateDefinition(repo.FieldCache.RetrieveTemplate(repo, templateId));
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }

        /// <summary>
        /// The FieldDefinition class represents a Obnevio Field.
        /// </summary>
        public class FieldDefinition
        {
            /// <summary>
            /// Unique Id of this field.
            /// </summary>
            public int id;

            /// <summary>
            /// The name of this field.
            /// </summary>
            public string name;

            /// <summary>
            /// The type of this field.
            /// </summary>
            public int type;

            /// <summary>
            /// The number of templates that this field belongs to.
            /// </summary>
            public int containingTemplateCount;

            /// <summary>
            /// The default value of this field (the actual object type depends on the field type).
            /// </summary>
            public Object defaultValue;

            /// <summary>
            /// The default value of this field as a string.  This is ALWAYS
            /// non-null (but could be length zero).
            /// </summary>
            public Object defaultStrValue;

            /// <summary>
            /// Applicable only to date fields: the format for this date field.
            /// </summary>
            public FieldFormat format;

            /// <summary>
            /// Applicable to string fields: the regular expression of this field, if any.
            /// </summary>
            public string pattern;

            /// <summary>
            /// Applicable to number fields: the currency format for this number
            /// field (if any).
            /// </summary>
            public string currencyFormat;

            /// <summary>
            /// Applicable to string fields: the regular expression of this field, if any.
            /// </summary>
            public string regex;

            /// <summary>
            /// Applicable to string fields: the error message that pops up,
            /// if applicable, when user input does not match the given regular expression.
            /// null when there is no regular expression.
            /// </summary>
            public string regexErrorMsg;

            /// <summary>
            /// True if this field is required, false otherwise.
            /// </summary>
            public bool required;

            /// <summary>
            /// True if this field is required when associated with a template, false otherwise.
            /// </summary>
            public bool requiredForThisTemplate;

            /// <summary>
            /// The maximum number of characters that this field can hold, if field is of type WATypeString.
            /// Less than or equal to zero if there is no limit.
            /// </summary>
            public int size;

            /// <summary>
            /// True if this field is multi-valued (could have multiple instances in one field), 
            /// false otherwise.
            /// </summary>
            public bool multiValue;

            /// <summary>
            /// The Id of the group this field belongs to which determines whether this field can be viewed together with other fields,
            /// Any number less than or equal to zero represents no grouping.
            /// </summary>
            public int groupId;

            /// <summary>
            /// True if the field can be modified, false otherwise.
            /// </summary>
            public bool canModify;

            /// <summary>
            /// True if the field can be modified on New, false otherwise.
            /// </summary>
            public bool canModifyOnNew;

            /// <summary>
            /// True if the field can be read, false otherwise.
            /// </summary>
            public bool canRead;

            /// <summary>
            /// A list of all possible valid field values if this field is a list field.
            /// </summary>
            public string[] listValues;

            /// <summary>
            /// The total number of entries in this field's value list.
            /// Look at the listValues variable to get the entries.
            /// </summary>
            public int listLength;

            /// <summary>
            /// True if the field has a field form rule, false otherwise.
            /// </summary>
            public bool hasFieldFormRule;

            /// <summary>
            /// The field's field form rule if it has one, null otherwise.
            /// </summary>
            public FieldFormRuleInfo rule;

            /// <summary>
            /// True if this field is indexed: this requires a Obnevio Server 
            /// with Fields Database support.
            /// </summary>
            public bool isIndexed;

            /// <summary>
            /// Constructs an empty field definition.
            /// </summary>
            public FieldDefinition()
            {
            }

            /// <summary>
            /// Constructs a field definition from the cached field definition.
            /// </summary>
            /// <param name="repo">The current repository session.</param>
            /// <param name="fieldDef">The field definition to copy.</param>
            public FieldDefinition(WARepository repo, Obnevio.WebAccess.Common.FieldDefinition fieldDef)
            {
                this.id = fieldDef.id;
                this.name = fieldDef.name;
                this.type = fieldDef.type;
                this.containingTemplateCount = fieldDef.containingTemplateCount;
                this.defaultValue = fieldDef.defaultValue;
                this.defaultStrValue = fieldDef.defaultStrValue;
                this.format = fieldDef.format;
                this.pattern = fieldDef.pattern;
                this.currencyFormat = fieldDef.currencyFormat;
                this.regex = fieldDef.regex;
                this.regexErrorMsg = fieldDef.regexErrorMsg;
                this.required = fieldDef.required;
                this.requiredForThisTemplate = fieldDef.requiredForThisTemplate;
                this.size = fieldDef.size;
                this.multiValue = fieldDef.multiValue;
                this.groupId = fieldDef.groupId;
                this.canModify = fieldDef.canModify;
                this.canModifyOnNew = fieldDef.canModifyOnNew;
                this.canRead = fieldDef.canRead;

                // List fields carry their valid values
                if (fieldDef.type == (int)FieldType.List)
                {
                    // If the list values cannot be read, the definition is still returned, with
                    // listValues null and listLength 0, and the error is only logged.
                    try
                    {
                        FieldInfo listField = repo.FieldCache.RetrieveTemplateField(repo, fieldDef.id);
                        this.listValues = repo.FieldCache.RetrieveListValues(listField).ToArray();
                        this.listLength = this.listValues.Length;
                    }
                    catch (Exception e)
                    {
                        Obnevio.WebAccess.Common.Logger.LogInformationalException(e);
                    }
                }

                this.hasFieldFormRule = fieldDef.hasFieldFormRule;
                this.rule = fieldDef.rule;
                this.isIndexed = fieldDef.isIndexed;
            }
        }

        /// <summary>
        /// Gets the field definitions for all fields in the repository.
        /// </summary>
        /// <param name="repositoryName">The repository name.</param>
        /// <returns>Returns the list of field definitions.</returns>
        [WebMethod(EnableSession = true)]
        public List<FieldDefinition> GetAllFieldDefinitions(string repositoryName)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    // Connect to the Obnevio Server
                    WARepository repo = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repositoryName);
                    return repo.FieldCache.GetFieldDefinitionList(repo).Select((fieldDef) =>
                    {
                        return new FieldDefinition(repo, fieldDef);
                    }).ToList();
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }

        /// <summary>
        /// Gets the field definitions from a list of field ids.
        /// The order of the definitions returned matches the order of the field ids.
        /// </summary>
        /// <param name="repositoryName">The repository name.</param>
        /// <param name="fieldIds">The list of field ids to retrieve the definitions of.</param>
        /// <returns>Returns the list of field definitions, in the same order as the <paramref name="fieldIds"/> parameter.</returns>
        [WebMethod(EnableSession = true)]
        public List<FieldDefinition> GetFieldDefinitions(string repositoryName, List<int> fieldIds)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    // Connect to the Obnevio Server
                    WARepository repo = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repositoryName);
                    // A missing ID throws KeyNotFoundException when indexed, which fails the whole
                    // call instead of leaving a gap. Repeated IDs give repeated definitions in the
                    // same positions.
                    var fieldDefs = repo.FieldCache.GetFieldDefinitions(repo, fieldIds.ToArray());
                    // The result is built from the request list, not from the dictionary, so the
                    // output order matches the input order.
                    return fieldIds.Select((id) =>
                    {
                        return new FieldDefinition(repo, fieldDefs[id]);
                    }).ToList(); ;
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }

        /// <summary>
        /// Gets the field definition of fields specified by their names.
        /// </summary>
        /// <param name="repositoryName">Name of the repository on the Obnevio server to connect to.</param>
        /// <param name="fieldNames">Defines the input <see cref="List{String}"/> of field names to get the definitions for.</param>
        /// <returns>Returns the field definitions of the input field names.</returns>
        [WebMethod(EnableSession = true)]
        public List<FieldDefinition> GetFieldDefinitionsByName(string repositoryName, List<string> fieldNames)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    // Connect to the Obnevio Server
                    WARepository repo = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repositoryName);
                    List<FieldDefinition> retFieldDefinitions = new List<FieldDefinition>();
                    foreach (string fieldName in fieldNames)
                    {
                        // Each name is looked up on its own and the output follows the input
                        // order. A name that cannot be resolved fails the whole call.
                        FieldInfo retrievedField = repo.FieldCache.RetrieveTemplateField(repo, fieldName);
                        retFieldDefinitions.Add(new FieldDefinition(repo, new Obnevio.WebAccess.Common.FieldDefinition(repo, retrievedField, null)));
                    }
                    return retFieldDefinitions;
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }

        /// <summary>
        /// The WAVolumeInfo class contains information about a Obnevio volume.
        /// </summary>
        public class WAVolumeInfo
        {
            /// <summary>
            /// The name of this volume.
            /// </summary>
            public string name;

            /// <summary>
            /// The unique Id of this volume.
            /// </summary>
            public int id;

            /// <summary>
            /// Constructs an empty volume info.
            /// </summary>
            public WAVolumeInfo()
            {
            }

            /// <summary>
            /// Constructs a volume info from the cached volume info.
            /// </summary>
            /// <param name="volInfo">The volume info to copy.</param>
            public WAVolumeInfo(Obnevio.WebAccess.Common.Util.WAVolumeInfo volInfo)
            {
                this.name = volInfo.name;
                this.id = volInfo.id;
            }
        }

        /// <summary>
        /// Get the current user's virtual paths to the writable volumes in the repository.
        /// </summary>
        /// <param name="repositoryName">The repository name.</param>
        /// <returns>Returns the list of volumes.</returns>
        [WebMethod(EnableSession = true)]
        public List<WAVolumeInfo> GetVolumes(string repositoryName)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    // Connect to the Obnevio Server
                    WARepository repo = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repositoryName);
                    // Only writable volumes are listed, so any volume the client offers for import
                    // is one a document can be created on.
                    return repo.VolumeCache.GetWritableVolumeList(repo).Select((volInfo) =>
                    {
                        return new WAVolumeInfo(volInfo);
                    }).ToList();
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }
        
        /// <summary>
        /// Gets all localized names of all templates in the repository and their mappings.
        /// </summary>
        /// <param name="repositoryName">Name of the repository on the Obnevio server to connect to.</param>
        /// <returns>Returns a <see cref="List{ConnectorLocalizedName}"/> that represents all localized names of the templates in the repository.</returns>
        [WebMethod(EnableSession = true)]
        public List<ConnectorLocalizedName> GetAllTemplateLocalizedNames(string repositoryName)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repositoryName);
                    repo.CheckConnected();
                    // The three localized-name methods share this conversion. A null dictionary
                    // from the repository becomes an empty list instead of a null result.
                    return ConvertModel(repo.TemplateProperties);
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }

        /// <summary>
        /// Gets all localized names of all fields in the repository and their mappings.
        /// </summary>
        /// <param name="repositoryName">Name of the repository on the Obnevio server to connect to.</param>
        /// <returns>Returns a <see cref="List{ConnectorLocalizedName}"/> that represents all localized names of the fields in the repository.</returns>
        [WebMethod(EnableSession = true)]
        public List<ConnectorLocalizedName> GetAllFieldLocalizedNames(string repositoryName)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repositoryName);
                    repo.CheckConnected();
                    return ConvertModel(repo.FieldProperties);
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }

        /// <summary>
        /// Gets all localized names of all tags in the repository and their mappings.
        /// </summary>
        /// <param name="repositoryName">Name of the repository on the Obnevio server to connect to.</param>
        /// <returns>Returns a <see cref="List{ConnectorLocalizedName}"/> that represents all localized names of the tags in the repository.</returns>
        [WebMethod(EnableSession = true)]
        public List<ConnectorLocalizedName> GetAllTagLocalizedNames(string repositoryName)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repositoryName);
                    repo.CheckConnected();
                    return ConvertModel(repo.TagProperties);
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }

        /// <summary>
        /// The ConnectorLocalizedName class represents a pair of an entry name and a <see cref="List{ConnectorLocalizedMapping}"/> of its localized values.
        /// </summary>
        public class ConnectorLocalizedName
        {
            /// <summary>
            /// Gets or sets the primary name.
            /// </summary>
            public string PrimaryName { get; set; }
            /// <summary>
            /// Gets or sets a <see cref="List{ConnectorLocalizedMapping}"/> that defines the localized value of the <see cref="PrimaryName"/> for each available locale.
            /// </summary>
            public List<ConnectorLocalizedMapping> LocalizedMapping { get; set; }
        }

        /// <summary>
        /// Converts a <see cref="Dictionary{String, PropertyCollection}"/> to a <see cref="List{ConnectorLocalizedName}"/>.
        /// </summary>
        /// <param name="originModel">The origin model.</param>
        /// <returns>Returns a <see cref="List{ConnectorLocalizedName}"/> for the converted model.</returns>
        private List<ConnectorLocalizedName> ConvertModel(Dictionary<string, PropertyCollection> originModel)
        {
            // The entry order follows the dictionary's enumeration order, and nothing here sorts
            // the list.
            List<ConnectorLocalizedName> retModel = new List<ConnectorLocalizedName>();
            if (originModel != null)
            {
                foreach (KeyValuePair<string, PropertyCollection> pair in originModel)
                {
                    retModel.Add(new ConnectorLocalizedName() { PrimaryName = pair.Key, LocalizedMapping = ConvertModel(pair.Value) });
                }
            }
            return retModel;
        }

        /// <summary>
        /// The ConnectorLocalizedMapping class represents a pair of a string for a language corresponding to a value.
        /// </summary>
        public class ConnectorLocalizedMapping
        {
            /// <summary>
            /// Gets or sets the string representation of a language.
            /// </summary>
            public string Language { get; set; }
            /// <summary>
            /// Gets or sets the value.
            /// </summary>
            public string Value { get; set; }
        }

        /// <summary>
        /// Converts a PropertyCollection object to a list of ConnectorLocalizedMapping objects.
        /// </summary>
        /// <param name="originProperties">The origin properties.</param>
        /// <returns>Returns the converted collection of localized mapping objects.</returns>
        private List<ConnectorLocalizedMapping> ConvertModel(PropertyCollection originProperties)
        {
            // Null property collections and null language lists both give an empty mapping list,
            // so clients never receive null here.
            List<ConnectorLocalizedMapping> retModel = new List<ConnectorLocalizedMapping>();
            if (originProperties != null)
            {
                if (originProperties.languages != null)
                {
                    foreach (PropertyPair pair in originProperties.languages)
                    {
                        retModel.Add(new ConnectorLocalizedMapping() { Language = pair.key, Value = pair.value });
                    }
                }
            }
            return retModel;
        }


        /// <summary>
        /// Searches for documents, and returns the name, template name, and path
        /// for the results.  The maximum set size is configured by the user and does
        /// not have an upper bound imposed by the API itself, but a set size more than
        /// about 10K to 100K is not suggested for reliable operation.
        /// </summary>
        /// <param name="repositoryName">The repository name.</param>
        /// <param name="searchCommand">The search string composed using the special search string grammar,
        /// without any wildcards.</param>
        /// <returns>Returns a list of the search results matching the command.</returns>
        [WebMethod(EnableSession = true)]
        public List<ConnectorSearchResult> GetConnectorSearchResults(string repositoryName, string searchCommand)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    // Connect to the Obnevio Server
                    WARepository repo = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repositoryName);
                    // Both search methods need the QueryDatabase right before a search is built.
                    if (!repo.SessionAdapter.HasAllFeatureRights(FeatureRights.QueryDatabase))
                    {
                        throw new Exception("Access denied.");
                    }
                    WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);

                    using (Obnevio.RepositoryAccess.Search search = new Obnevio.RepositoryAccess.Search(repo.Session, searchCommand))
                    {
                        // Use fuzzy search if configured (for 4/5)
                        search.FuzzyType = SearchCommon.ClientFuzzyTypeToSearchFuzzyType(settings.TypeOfFuzzySearch);
                        if (search.FuzzyType != Obnevio.RepositoryAccess.FuzzyType.Off)
                        {
                            search.FuzzyFactor = settings.FuzzySearchErrorValue;
                        }

                        // Only in cloud mode does the account's feature flag decide whether modern
                        // search is used. On premises the property is left at the Search default.
                        if (OperationMode.Mode == Mode.Cloud)
                        {
                            var featureFlags = Web.Util.Cloud.FeatureFlagsManager.GetFeatureFlags(Web.Util.Cloud.ClaimsReader.GetCurrentClaims().AccountId);
                            search.UseModernSearchOnCloud = featureFlags.EnableElasticSearch;

                            // Elasticsearch does not handle fuzzy search for cloud accounts using database directly.
                            // When queried, we simply resolve the fuzzy search request to an Elasticsearch request.
                            if (search.FuzzyType != Obnevio.RepositoryAccess.FuzzyType.Off &&
                                search.UseModernSearchOnCloud)
                            {
                                // Modern search supports only one fuzzy mode, so any fuzzy setting
                                // the user chose is replaced with plain fuzzy matching here.
                                search.FuzzyType = Obnevio.RepositoryAccess.FuzzyType.Fuzzy;
                            }
                        }

                        search.IsStemmingEnabled = settings.SearchIncludeRootWordVariants;

                        // The collation is only overridden when the user has turned off the
                        // default collation.
                        if (settings.SearchUseDefaultCollation == false)
                        {
                            search.ComparisonCollationRule = settings.SearchCollationRule;
                        }

                        // Resolve shortcuts if configured
                        search.WillIncludeShortcuts = settings.SearchDisplayResolveShortcuts;

                        // Search!
                        search.Run();
                        // The listing asks for exactly the four columns read below. Adding a field
                        // to ConnectorSearchResult requires adding its column here too, or the row
                        // lookup will not find it.
                        List<SystemColumn> colsWanted = new List<SystemColumn>();
                        colsWanted.Add(SystemColumn.Id);
                        colsWanted.Add(SystemColumn.Name);
                        colsWanted.Add(SystemColumn.TemplateName);
                        colsWanted.Add(SystemColumn.Path);

                        SearchListingSettings searchListingSettings = new SearchListingSettings();
                        // When set, only the latest version of each linked group of entries is
                        // returned.
                        searchListingSettings.OmitOldVersions = settings.SearchDisplayReturnLatestInLinkGroup;
                        searchListingSettings.AddColumns(colsWanted);
                        using (SearchResultListing listing = search.GetResultListing(searchListingSettings))
                        {
                            // Every row in the listing is returned, with no limit. The size of the
                            // result set depends only on the search and the user's configured
                            // maximum.
                            return listing.Select((row) =>
                            {
                                return new ConnectorSearchResult()
                                {
                                    id = (int)row[SystemColumn.Id],
                                    name = (string)row[SystemColumn.Name],
                                    templateName = (string)row[SystemColumn.TemplateName],
                                    path = (string)row[SystemColumn.Path]
                                };
                            }).ToList();
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }

        /// <summary>
        /// The ConnectorSearchResult class holds an individual result of a search.
        /// </summary>
        public class ConnectorSearchResult
        {
            /// <summary>
            /// The ID of the resulting entry.
            /// </summary>
            public int id;

            /// <summary>
            /// The name of the resulting entry.
            /// </summary>
            public string name;

            /// <summary>
            /// The template name of the resulting entry, or null if the entry
            /// does not have a template.
            /// </summary>
            public string templateName;

            /// <summary>
            /// The path of the resultant entry.
            /// </summary>
            public string path;
        }

        /// <summary>
        /// The ConnectorSearchOption class holds an individual key/value pair used to customize a search.
        /// </summary>
        public class ConnectorSearchOption
        {
            /// <summary>
            /// The name of the option to set.  Valid options are:
            /// "IncludeShortcuts", "OmitOldVersions", "SortColumn", "SortField".
            /// </summary>
            public string OptionName;

            /// <summary>
            /// The value of the option to set.
            /// </summary>
            public string OptionValue;
        }

        /// <summary>
        /// The ConnectorSearchParams class holds the search parameters used by GetConnectorSearchResultsEx.
        /// </summary>
        public class ConnectorSearchParams
        {
            /// <summary>
            /// The search command to search.
            /// </summary>
            public string searchCommand;

            /// <summary>
            /// A list of system columns to include in the results.
            /// If this parameter is null, it will be treated as an empty list.
            /// </summary>
            public List<string> systemColumns;

            /// <summary>
            /// A list of field columns to include in the results.
            /// If this parameter is null, it will be treated as an empty list.
            /// </summary>
            public List<string> fieldColumns;

            /// <summary>
            /// True to limit the number of results to resultLimit, false to return
            /// all results.  If this value is false, resultLimit will be ignored.
            /// </summary>
            public bool limitResults;

            /// <summary>
            /// If limitResults is true, determines the maximum number of search results
            /// to return.  This value is ignored if limitResults is false.
            /// </summary>
            public int resultLimit;

            /// <summary>
            /// A list of optional overrides to include:
            /// Available options are:
            /// "IncludeShortcuts", "OmitOldVersions", "SortColumn", "SortField"
            /// If this parameter is null, no overriding options will be applied.
            /// </summary>
            public List<ConnectorSearchOption> options;
        }

        /// <summary>
        /// The ConnectorSearchResultDatum class contains the name of a column wanted and its value.
        /// </summary>
        public class ConnectorSearchResultDatum
        {
            /// <summary>
            /// The name of the column this datum is associated with.
            /// </summary>
            public string ColumnName;

            /// <summary>
            /// The associated value of this field.
            /// </summary>
            public object ColumnValue;
        }

        /// <summary>
        /// The ConnectorSearchResultRow class represents the complete metadata of a search result.
        /// </summary>
        public class ConnectorSearchResultRow
        {
            /// <summary>
            /// The system columns included in this row.  This list will have as many items as system 
            /// columns were requested.
            /// </summary>
            public List<ConnectorSearchResultDatum> systemColumns;

            /// <summary>
            /// The field columns included in this row.  This list will have as many items as field 
            /// columns were requested.
            /// </summary>
            public List<ConnectorSearchResultDatum> fieldColumns;
        }

        /// <summary>
        /// The ConnectorSearchResultEx class has the result of a search.
        /// </summary>
        public class ConnectorSearchResultEx
        {
            /// <summary>
            /// The full size of the result list.  This could exceed the size of rowData if
            /// result limiting was requested.
            /// </summary>
            public int rowCount;

            /// <summary>
            /// A list of rows, each holding the requested system and field columns.  The length of this
            /// list will be no more than rowCount.
            /// </summary>
            public List<ConnectorSearchResultRow> rowData;
        }

        /// <summary>
        /// Gets all available metadata per row of a search.
        /// </summary>
        /// <param name="repositoryName">The repository name.</param>
        /// <param name="searchParams">The search parameters passed in.</param>
        /// <returns>Returns the metadata object of the search results.</returns>
        [WebMethod(EnableSession = true)]
        public ConnectorSearchResultEx GetConnectorSearchResultsEx(string repositoryName, ConnectorSearchParams searchParams)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    // Expand parameters
                    if (searchParams.systemColumns == null)
                    {
                        searchParams.systemColumns = new List<string>();
                    }

                    if (searchParams.fieldColumns == null)
                    {
                        searchParams.fieldColumns = new List<string>();
                    }

                    // Expand optional override parameters
                    Dictionary<string, string> options = new Dictionary<string, string>();
                    if (searchParams.options != null)
                    {
                        // If an option name appears more than once, the last value wins. Option
                        // names are matched exactly as sent, including case.
                        foreach (ConnectorSearchOption option in searchParams.options)
                        {
                            options[option.OptionName] = option.OptionValue;
                        }
                    }

                    // Connect to the Obnevio Server
                    WARepository repo = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repositoryName);
                    if (!repo.SessionAdapter.HasAllFeatureRights(FeatureRights.QueryDatabase))
                    {
                        throw new Exception("Access denied.");
                    }
                    WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);

                    using (Obnevio.RepositoryAccess.Search search = new Obnevio.RepositoryAccess.Search(repo.Session, searchParams.searchCommand))
                    {
                        // Use fuzzy search if configured (for 4/5)
                        search.FuzzyType = SearchCommon.ClientFuzzyTypeToSearchFuzzyType(settings.TypeOfFuzzySearch);
                        if (search.FuzzyType != Obnevio.RepositoryAccess.FuzzyType.Off)
                        {
                            search.FuzzyFactor = settings.FuzzySearchErrorValue;
                        }

                        // Unlike GetConnectorSearchResults, this method takes the modern search
                        // choice from the repository in every mode, not only in cloud mode.
                        search.UseModernSearchOnCloud = repo.ElasticSearchEnabled;

                        // Elasticsearch does not handle fuzzy search for cloud accounts using database directly.
                        // When queried, we simply resolve the fuzzy search request to an Elasticsearch request.
                        if (search.FuzzyType != Obnevio.RepositoryAccess.FuzzyType.Off &&
                            search.UseModernSearchOnCloud)
                        {
                            search.FuzzyType = Obnevio.RepositoryAccess.FuzzyType.Fuzzy;
                        }

                        search.IsStemmingEnabled = settings.SearchIncludeRootWordVariants;

                        if (settings.SearchUseDefaultCollation == false)
                        {
                            search.ComparisonCollationRule = settings.SearchCollationRule;
                        }

                        // A request option overrides the user setting. If the value cannot be read
                        // as a boolean, it falls back to true here.
                        if (options.ContainsKey("IncludeShortcuts"))
                        {
                            // Resolve shortcuts if overridden in request params
                            search.WillIncludeShortcuts = StringUtil.GetBooleanValue(options["IncludeShortcuts"], true);
                        }
                        else
                        {
                            // Resolve shortcuts if configured in webaccess.config.exe
                            search.WillIncludeShortcuts = settings.SearchDisplayResolveShortcuts;
                        }

                        // Search!
                        search.Run();

                        SearchListingSettings searchListingSettings = new SearchListingSettings();
                        // Add the requested system columns to the settings
                        foreach (string col in searchParams.systemColumns)
                        {
                            // System column names must match SystemColumn member names exactly. An
                            // unknown name makes Enum.Parse throw, and the whole search fails.
                            searchListingSettings.AddColumn((SystemColumn)Enum.Parse(typeof(SystemColumn), col));
                        }

                        // Add the requested field columns to the settings
                        foreach (string col in searchParams.fieldColumns)
                        {
                            searchListingSettings.AddColumn(col);
                        }

                        // Map any repeat requests
                        if (options.ContainsKey("OmitOldVersions"))
                        {
                            // Omit repeat requests if overridden in request params
                            searchListingSettings.OmitOldVersions = StringUtil.GetBooleanValue(options["OmitOldVersions"], false);
                        }
                        else
                        {
                            // Omit repeat requests if configured in webaccess.config.exe
                            searchListingSettings.OmitOldVersions = settings.SearchDisplayReturnLatestInLinkGroup;
                        }

                        // Add sort column if requested
                        if (options.ContainsKey("SortColumn"))
                        {
                            searchListingSettings.SortColumn =
                                new ColumnSpecifier((SystemColumn)Enum.Parse(typeof(SystemColumn), options["SortColumn"]));
                        }
                        else if (options.ContainsKey("SortField"))
                        {
                            searchListingSettings.SortColumn = new ColumnSpecifier(options["SortField"]);
                        }

                        // Retrieve requested results
                        using (SearchResultListing listing = search.GetResultListing(searchListingSettings))
                        {
                            ConnectorSearchResultEx results = new ConnectorSearchResultEx();
                            results.rowData = new List<ConnectorSearchResultRow>();
                            // rowCount is the full count from the listing, even when fewer rows
                            // are copied out below.
                            results.rowCount = listing.RowCount;

                            // Copy out the results
                            for (int i = 1; i <= listing.RowCount; i++)
                            {
                                // Check for the result cutoff
                                if (searchParams.limitResults && (i > searchParams.resultLimit))
                                {
                                    break;
                                }

                                ConnectorSearchResultRow rowData = new ConnectorSearchResultRow();
                                rowData.systemColumns = new List<ConnectorSearchResultDatum>();
                                rowData.fieldColumns = new List<ConnectorSearchResultDatum>();

                                // Read out the wanted system columns
                                foreach (string colRow in searchParams.systemColumns)
                                {
                                    rowData.systemColumns.Add(
                                        new ConnectorSearchResultDatum()
                                        {
                                            ColumnName = colRow,
                                            ColumnValue = listing.GetDatum(i, (SystemColumn)Enum.Parse(typeof(SystemColumn), colRow))
                                        }
                                    );
                                }

                                // Read out the wanted field columns
                                foreach (string colRow in searchParams.fieldColumns)
                                {
                                    object val = listing.GetDatum(i, colRow);
                                    // TimeOfDay values are turned into 24-hour "HH:mm:ss" strings
                                    // so they can be serialized for the client. Other values are
                                    // passed through as they are.
                                    if (val is Obnevio.RepositoryAccess.Common.TimeOfDay)
                                    {
                                        val = ((Obnevio.RepositoryAccess.Common.TimeOfDay)val).ToString("HH:mm:ss");
                                    }

                                    rowData.fieldColumns.Add(
                                        new ConnectorSearchResultDatum()
                                        {
                                            ColumnName = colRow,
                                            ColumnValue = val
                                        }
                                    );
                                }

                                results.rowData.Add(rowData);
                            }

                            return results;
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }

        /// <summary>
        /// The WATemplateInfo class represents a template this field is associated with.
        /// </summary>
        public class WATemplateInfo
        {
            /// <summary>
            /// The unique id of this template.
            /// </summary>
            public int id;

            /// <summary>
            /// The name of this template.
            /// </summary>
            public string name;

            /// <summary>
            /// The color of this template as a hexadecimal web-based RGB value, or
            /// null if none is defined.
            /// </summary>
            public string color;

            /// <summary>
            /// Constructs a new template.
            /// </summary>
            protected internal WATemplateInfo()
            {
            }

            /// <summary>
            /// Constructs a template from the cached template info.
            /// </summary>
            /// <param name="template">The template info to copy.</param>
            public WATemplateInfo(Obnevio.WebAccess.Common.WATemplateInfo template)
            {
                this.id = template.id;
                this.name = template.name;
                this.color = template.color;
            }
        }

        /// <summary>
        /// An option for applying template operations.
        /// </summary>
        public enum TemplateOperation
        {
            /// <summary>
            /// Keep the template as it is.
            /// </summary>
            KeepTemplate = 0,

            /// <summary>
            /// Set the template to the indicated value.
            /// </summary>
            SetTemplate = 1,
            
            /// <summary>
            /// Set the template to the indicated value and remove non-default fields.
            /// </summary>
            SetTemplateRemoveFields = 2
        }

        /// <summary>
        /// A field value combined with an operation to perform on the field.
        /// </summary>
        public class WAFieldValueUpdate
        {
            /// <summary>
            /// Gets or sets the field and associated values.
            /// </summary>
            public WAFieldValue fieldUpdate;

            /// <summary>
            /// If true, remove any existing field values and replace with
            /// the specified values.  If false, append the specified values
            /// to the field.
            /// </summary>
            public bool replaceExisting;
        }

        /// <summary>
        /// Apply template and field changes to several entries.
        /// </summary>
        /// <param name="repositoryName">Name of the repository on the Obnevio server to connect to.</param>
        /// <param name="entryIds">The IDs of the entries to update.</param>
        /// <param name="templateOp">An operation to perform on the template.</param>
        /// <param name="templateId">The template's ID.</param>
        /// <param name="fieldUpdates">The field changes to make to the entries.</param>
        [WebMethod(EnableSession = true)]
        public void ApplyTemplateAndFieldChanges(string repositoryName, List<int> entryIds,
            TemplateOperation templateOp, int templateId, List<WAFieldValueUpdate> fieldUpdates)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repositoryName);
                    repo.CheckConnected();
                    // Entries are updated one at a time, and each is saved before the next one
                    // starts. A failure stops the loop and is rethrown, so the entries before it
                    // keep their changes and the ones after it are never touched.
                    foreach (int entryId in entryIds)
                    {
                        ApplyChangesToEntry(repo, entryId, templateOp, templateId, fieldUpdates);
                    }
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }

        /// <summary>
        /// Apply a template and field changes to a single entry.
        /// </summary>
        /// <param name="repo">The repository to perform the update on</param>
        /// <param name="entryId">The entry to update</param>
        /// <param name="templateOp">An operation to perform on the template.</param>
        /// <param name="templateId">The template's ID.</param>
        /// <param name="fieldUpdates">The field changes to make to the entries.</param>
        private static void ApplyChangesToEntry(WARepository repo, int entryId, 
            TemplateOperation templateOp, int templateId, List<WAFieldValueUpdate> fieldUpdates)
        {
            using (EntryInfo info = Obnevio.RepositoryAccess.Entry.GetEntryInfo(entryId, repo.Session))
            {
                if (info.EntryType == EntryType.Shortcut)
                {
                    // The shortcut's EntryInfo stays open until the recursive call on the target
                    // returns. A shortcut whose target is itself a shortcut is followed again.
                    ApplyChangesToEntry(repo, ((ShortcutInfo)info).TargetId, templateOp, templateId, fieldUpdates);
                }
                else
                {
                    // Lock the entry for editing
                    info.Lock(LockType.SingleWriter);

                    // Retrieve the entry's fields for editing
                    FieldValueCollection fields = info.GetFieldValues();

                    // First, remove existing fields to prepare for the new template
                    if ((templateOp == TemplateOperation.SetTemplateRemoveFields) &&
                        !string.IsNullOrEmpty(info.TemplateName))
                    {
                        // Remove all retrieved fields
                        TemplateInfo deletedTemplate = repo.FieldCache.RetrieveTemplate(repo, info.TemplateName);
                        // If the old template cannot be found in the cache, no fields are removed
                        // and the method carries on.
                        if (deletedTemplate != null)
                        {
                            foreach (FieldInfo field in deletedTemplate.Fields)
                            {
                                fields.Remove(field.Name);
                            }
                        }
                    }

                    // Set the template operation
                    if ((templateOp == TemplateOperation.SetTemplate) ||
                        (templateOp == TemplateOperation.SetTemplateRemoveFields))
                    {
                        // A template ID of zero or less with a set operation removes the template
                        // instead of setting one.
                        if (templateId > 0)
                        {
                            TemplateInfo newTemplate = repo.FieldCache.RetrieveTemplate(repo, templateId);
                            // The false argument is passed through unchanged. Fields left on the
                            // entry are handled by the removal step above, not here.
                            info.SetTemplate(newTemplate.Name, false);
                        }
                        else
                        {
                            info.RemoveTemplate();
                        }
                    }

                    // Retrieve the new/current template
                    TemplateInfo templateInfo = null;
                    // The template is read again after the operation, so group IDs and field
                    // positions below come from the template the entry will carry once saved.
                    if (!string.IsNullOrEmpty(info.TemplateName))
                    {
                        templateInfo = repo.FieldCache.RetrieveTemplate(repo, info.TemplateName);
                    }

                    //
                    // Pass 1 - Calculate the maximum row numbers in all fields we are setting
                    // so that we can start appending after the max
                    //

                    // Map of field group id to number to append
                    Dictionary<int, int> maxDataFieldCountPerFieldGroup = new Dictionary<int, int>();
                    foreach (WAFieldValueUpdate fieldUpdate in fieldUpdates)
                    {
                        WAFieldValue updateValue = fieldUpdate.fieldUpdate;

                        // Check for field appending
                        if (!fieldUpdate.replaceExisting)
                        {
                            // Appending!
                            int fieldGroupId = 0;
                            // Only fields that are on the current template and in a group take
                            // part. A field with group ID 0 has no row numbers to align.
                            if (templateInfo != null && templateInfo.PositionOfField(updateValue.fieldName) > 0)
                            {
                                fieldGroupId = templateInfo.GetFieldGroupId(updateValue.fieldName);
                            }

                            if (fieldGroupId > 0)
                            {
                                // If we haven't seen this field group id before, add it to the map
                                if (!maxDataFieldCountPerFieldGroup.ContainsKey(fieldGroupId))
                                {
                                    maxDataFieldCountPerFieldGroup[fieldGroupId] = 0;
                                }

                                // Check for updated max row numbers
                                List<int> prevRowNumbers = fields.GetFieldRowNumbers(updateValue.fieldName);
                                // A field with no row numbers so far leaves the group's maximum at
                                // 0, so its appended rows start at 1.
                                if (prevRowNumbers != null)
                                {
                                    foreach (int prevRowNumber in prevRowNumbers)
                                    {
                                        maxDataFieldCountPerFieldGroup[fieldGroupId] =
                                            Math.Max(maxDataFieldCountPerFieldGroup[fieldGroupId], prevRowNumber);
                                    }
                                }
                            }
                        }
                    }

                    //
                    // Pass 2 - Apply the updates for real, remembering row numbers
                    //
                    foreach (WAFieldValueUpdate fieldUpdate in fieldUpdates)
                    {
                        WAFieldValue updateValue = fieldUpdate.fieldUpdate;

                        // Replace all previous field values as requested
                        if (fieldUpdate.replaceExisting)
                        {
                            // Replacing removes every existing value of the field. The values
                            // below are then appended to an empty field.
                            fields.Remove(updateValue.fieldName);
                        }

                        // Check for fields to add
                        if (updateValue.fieldValue.Length > 0)
                        {
                            List<int> fieldRows = null;

                            // Row numbers and null values are a tricky case, because
                            // null values are not allowed, but row numbers cannot be
                            // generated without a null value.

                            // Prepare the output value list this field, with null
                            // values included.
                            List<object> outputFieldValues = new List<object>();
                            List<int> outputRowNumbers = new List<int>();
                            // Same row numbering as in creation: 1-based positions in the sent
                            // array, with null and empty entries dropped. For example, ["x", null,
                            // "z"] gives the values [x, z] and the rows [1, 3].
                            for (int i = 0; i < updateValue.fieldValue.Length; i++)
                            {
                                bool isNull = false;
                                if (updateValue.fieldValue[i] == null)
                                {
                                    // This is here because very old .NET 1.1 clients used strings
                                    isNull = true;
                                }
                                else if (updateValue.fieldValue[i] is string && 
                                    string.IsNullOrEmpty((string)updateValue.fieldValue[i]))
                                {
                                    // Treat the empty string that is passed in
                                    // as a placeholder for null
                                    isNull = true;
                                }

                                if (!isNull)
                                {
                                    outputFieldValues.Add(updateValue.fieldValue[i]);
                                    outputRowNumbers.Add(i + 1); // Start with 1
                                }
                            }

                            // Determine if this field is required to have row numbers
                            // on write
                            int fieldGroupId = 0;
                            if ((templateInfo != null) && templateInfo.PositionOfField(updateValue.fieldName) > 0)
                            {
                                fieldGroupId = templateInfo.GetFieldGroupId(updateValue.fieldName);
                            }

                            if (fieldGroupId > 0)
                            {
                                // Retrieve the list of existing row numbers
                                // for appending
                                fieldRows = fields.GetFieldRowNumbers(updateValue.fieldName);
                                // Existing row numbers are kept and the new ones are added after
                                // them, so earlier rows in the group keep their positions.
                                if (fieldRows == null)
                                {
                                    fieldRows = new List<int>();
                                }
                                else
                                {
                                    // Make a copy to perform destructive edits on
                                    fieldRows = new List<int>(fieldRows);
                                }
                            }
                            else if (outputFieldValues.Count == 0)
                            {
                                // Output a single null value
                                // with a row number to prevent the
                                // row from disappearing
                                outputFieldValues.Add(null);
                                outputRowNumbers.Add(1);
                            }

                            // Append the actual values
                            fields.AppendValues(updateValue.fieldName, outputFieldValues.ToArray());

                            // Generate adjusted row numbers for the newly appended rows
                            if (fieldGroupId > 0)
                            {
                                // Each new row number is its original position plus the group's
                                // highest existing row from pass 1. For example, with a maximum of
                                // 4 and the positions [1, 3], the rows [5, 7] are appended, which
                                // leaves row 6 as an empty slot in the group.
                                for (int outputIndex = 0; outputIndex < outputFieldValues.Count; outputIndex++)
                                {
                                    // Find row numbers to adjust by
                                    int maxRowNumber;
                                    // A replaced field's group may not be in the map at all,
                                    // because pass 1 skips replaced updates. Its rows then start
                                    // from 0 and it keeps its original positions.
                                    if (!maxDataFieldCountPerFieldGroup.TryGetValue(fieldGroupId, out maxRowNumber))
                                    {
                                        maxRowNumber = 0;
                                    }

                                    fieldRows.Add(outputRowNumbers[outputIndex] + maxRowNumber);
                                }

                                // Write back the row numbers
                                fields.SetFieldRowNumbers(updateValue.fieldName, fieldRows);
                            }
                        }
                    }

                    // Write out the fields
                    info.SetFieldValues(fields);

                    // Save the entry
                    info.Save();
                }
            }
        }

        #region Business Processes

        /// <summary>
        /// The BPInfo class is a serializable description of a business process,
        /// together with the localized data from its starting instructions.
        /// </summary>
        public class BPInfo
        {
            /// <summary>
            /// Definition of workflow in raw xml format associated with this business process.
            /// </summary>
            public string Definition;

            /// <summary>
            /// Flags associated with this business process. (see BpFlags)
            /// </summary>
            public int Flags;

            /// <summary>
            /// Unique id of this business process
            /// </summary>
            public int Id;

            /// <summary>
            /// The name of this business process
            /// </summary>
            public string Name;

            /// <summary>
            /// The security policy of this business process.
            /// </summary>
            public string SecurityPolicy;

            /// <summary>
            /// Source workflow in raw xml format. Source workflow is what was compiled to produce the definition of this business process.
            /// </summary>
            public string Source;

            /// <summary>
            /// Start instructions of this business process.
            /// </summary>
            public string StartInstructions;

            /// <summary>
            /// User's preference of whether this business process is a favorite of the user.
            /// </summary>
            public Boolean IsFavorite;

            /// <summary>
            /// The icon's index from start instructions, the icon is retrieved using Repository.BusinessProcessIconGet
            /// </summary>
            public int IconIndex;

            /// <summary>
            /// The start instructions from start instructions. This is normally located in the starting.htm file in Repository.BusinessProcessHtmlResourceGet
            /// </summary>
            public string Instructions;

            /// <summary>
            /// Constructs an empty business process info object.
            /// </summary>
            public BPInfo()
            {
            }

            /// <summary>
            /// Creates a business process info object by calling the actual class and
            /// converting its values to serializable types.
            /// </summary>
            /// <param name="bpInfo">The business process info.</param>
            public BPInfo(BusinessProcessInfo bpInfo)
            {
                this.Definition = bpInfo.Definition;
                this.Flags = bpInfo.Flags;
                this.Id = bpInfo.Id;
                this.Name = bpInfo.Name;
                this.SecurityPolicy = bpInfo.SecurityPolicy;
                this.Source = bpInfo.Source;
                this.StartInstructions = bpInfo.StartInstructions;
            }
        }

        /// <summary>
        /// Gets all business processes that the current user can start.  Business processes that are retired, disabled, or whose start instructions document could not be loaded are not included in this call.
        /// </summary>
        /// <param name="repositoryName">Name of the repository on the Obnevio server to connect to.</param>
        /// <returns>Returns a list of business processes in the current repository.</returns>
        [WebMethod(EnableSession = true)]
        public List<BPInfo> GetAllBusinessProcesses(string repositoryName)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetRepositoryHelper(
                        HttpContext.Current.Session, repositoryName);

                    SecurityPolicyEvaluator evaluator = new SecurityPolicyEvaluator(
                        new WebAccessServices.HttpHandlers.ObnevioSDK84((Session)repo.Session));
                    string currentUserSid = repo.SessionAdapter.UserIdentity.ToString();
                    bool isReadOnly = repo.SessionAdapter.IsReadOnly;
                    HashSet<int> favoriteIds = new HashSet<int>(
                        new FavoriteBusinessProcesses().GetFavoriteIds(repo.SettingsCache.GetUserSettings(repo, true)));

                    List<BPInfo> bpList = new List<BPInfo>();
                    foreach (BusinessProcessInfo bpInfo in repo.BusinessProcessCache.GetAllBusinessProcesses())
                    {
                        // Filter out retired or disabled server-side
                        BpFlags flags = (BpFlags)bpInfo.Flags;
                        if (BpHelper.IsRetired(flags) || BpHelper.IsDisabled(flags))
                        {
                            continue;
                        }

                        // Filter out read-only readers
                        if (isReadOnly)
                        {
                            continue;
                        }

                        // Load start instructions (filter out bad start instructions)
                        StartingInstructionsDocument startInstructions = new StartingInstructionsDocument();
                        // Filter out bad security policies
                        SecurityPolicyDocument securityPolicy = new SecurityPolicyDocument();
                        // A start instructions document or a policy that cannot be parsed is
                        // logged and only that one process is dropped. The policy is only parsed
                        // here, not used after parsing.
                        try
                        {
                            startInstructions.LoadXml(bpInfo.StartInstructions);
                            securityPolicy.LoadXml(bpInfo.SecurityPolicy);
                        }
                        catch (Exception e)
                        {
                            Logger.LogInformationalException(e);
                            continue;
                        }

                        // Filter out business processes that cannot be started
                        SecurityPolicyToken resultToken;
                        // Start permission is checked through a cache keyed by process ID. The
                        // token from the check is not used.
                        bool canStart = repo.BusinessProcessPermissionCache.HasStartRights(
                            bpInfo.Id, evaluator, currentUserSid, repo, out resultToken);
                        if (canStart)
                        {
                            // Map this BP to the export and add the BP start instructions
                            BPInfo exportBpInfo = new BPInfo(bpInfo);
                            exportBpInfo.IsFavorite = favoriteIds.Contains(bpInfo.Id);

                            // Copy properties over from start instructions for this localization
                            exportBpInfo.IconIndex = startInstructions.IconIndex;
                            exportBpInfo.Instructions = startInstructions.Instructions;

                            // Place favorites at the beginning
                            if (exportBpInfo.IsFavorite)
                            {
                                bpList.Insert(0, exportBpInfo);
                            }
                            else
                            {
                                bpList.Add(exportBpInfo);
                            }
                        }
                    }

                    return bpList;
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }

        /// <summary>
        /// Builds a short-lived delegated credential so the workflow can act as the current user.
        /// It is valid for five minutes from local server time and can be used once. The credential
        /// is sent as a small XML element carrying the user name and the token.
        /// </summary>
        private static string MakeUserToken(WARepository repo)
        {
            DelegatedAccessToken token = repo.SessionAdapter.GetDelegatedAccessToken(
                DateTime.Now.AddMinutes(5),
                1, Privileges.AllPrivileges, false);
            // Building the element with XElement escapes any special characters in the user name
            // and token, so the result is always well-formed XML.
            return new System.Xml.Linq.XElement("usertoken",
                new System.Xml.Linq.XAttribute("username", token.UserName),
                new System.Xml.Linq.XAttribute("token", token.Password)
                ).ToString();
        }

        /// <summary>
        /// A structure containing the entry ID and the result of starting a workflow.
        /// </summary>
        public class StartBusinessProcessResult
        {
            /// <summary>
            /// Whether the workflow was successfully started.
            /// </summary>
            public bool Success;

            /// <summary>
            /// If there was a detailed error code returned by the Workflow Service, this property
            /// contains that code.
            /// </summary>
            public int DetailedErrorCode;

            /// <summary>
            /// If there was a detailed error message returned by the Workflow Service, this property
            /// contains that message.
            /// </summary>
            public string DetailedErrorMessage;

            /// <summary>
            /// If there was a response error code returned by the Workflow Service, this property
            /// contains that code.
            /// </summary>
            public string ResponseErrorCodeString;

            /// <summary>
            /// If the workflow was successfully started, the instance id of that workflow.
            /// </summary>
            public string WorkflowInstanceId;

            /// <summary>
            /// The entry ID of the entry on which the workflow was started.
            /// </summary>
            public int EntryId;

            /// <summary>
            /// The entry name of the entry on which the workflow was started.
            /// </summary>
            public string EntryName;

            /// <summary>
            /// The path of the entry on which the workflow was started.
            /// </summary>
            public string EntryPath;
        }

        /// <summary>
        /// Starts a business process on a repository entry.
        /// </summary>
        /// <param name="repositoryName">Name of the repository on the Obnevio server to connect to.</param>
        /// <param name="entryIds">An array of entry IDs on which to start the workflow.</param>
        /// <param name="businessProcessId">The ID representing the business process.</param>
        /// <returns>Returns a result per input entry id of whether the the workflow was started.</returns>
        [WebMethod(EnableSession = true)]
        public List<StartBusinessProcessResult> StartBusinessProcess(string repositoryName, int[] entryIds, int businessProcessId)
        {
            CallTracer.GetCallTracer().TraceMethod();
            using (new ConnectorDebug(new object[] { repositoryName }))
            {
                try
                {
                    WARepository repo = ConnectionManager.GetRepositoryHelper(
                        HttpContext.Current.Session, repositoryName);

                    // Connect to the business process
                    BusinessProcessInfo bpInfo = RepositoryAccess.BusinessProcess.GetInfo(
                        businessProcessId, repo.Session);

                    // Read-only users and users without start rights cannot start the process
                    if (repo.SessionAdapter.IsReadOnly)
                    {
                        throw new Exception("Access denied.");
                    }
                    SecurityPolicyEvaluator evaluator = new SecurityPolicyEvaluator(
                        new WebAccessServices.HttpHandlers.ObnevioSDK84((Session)repo.Session));
                    SecurityPolicyToken resultToken;
                    if (!repo.BusinessProcessPermissionCache.HasStartRights(
                        businessProcessId, evaluator, repo.SessionAdapter.UserIdentity.ToString(), repo, out resultToken))
                    {
                        throw new Exception("Access denied.");
                    }

                    // Deserialize & validate the starting instructions for parameters
                    StartingInstructionsDocument startInstructions = new StartingInstructionsDocument();
                    // The starting instructions are parsed once and reused for every entry. A bad
                    // document fails the whole request before any workflow starts.
                    startInstructions.LoadXml(bpInfo.StartInstructions);
                    // Processes that need a starting parameter form cannot be started from here.
                    // The form's URL is sent back as the fault message so the client can open it.
                    if (!String.IsNullOrEmpty(startInstructions.StartingParameterFormURL))
                    {
                        throw new Exception(startInstructions.StartingParameterFormURL);
                    }

                    // Launch the workflow for each entry ID
                    List<StartBusinessProcessResult> results = new List<StartBusinessProcessResult>();
                    foreach (int entryId in entryIds)
                    {
                        // Each entry gets its own result, and one entry failing does not stop the
                        // others. The list has one result per input ID, in input order.
                        StartBusinessProcessResult wr = new StartBusinessProcessResult();
                        wr.Success = false; // Default is false due to exceptions
                        wr.DetailedErrorCode = 0;
                        wr.DetailedErrorMessage = "";
                        wr.ResponseErrorCodeString = "";
                        wr.WorkflowInstanceId = "";

                        try
                        {
                            // Connect to the current entry
                            RepositoryAccess.EntryInfo entry = RepositoryAccess.Entry.GetEntryInfo(
                                entryId, repo.Session);

                            // Retrieve the entry path
                            string entryPath = null;
                            // The path is optional. If it cannot be read, the workflow is still
                            // started, with a null path.
                            try
                            {
                                entryPath = entry.Path;
                            }
                            catch
                            {
                            }

                            // The entry ID is set only after GetEntryInfo succeeds. If the entry
                            // cannot be opened, its result keeps EntryId 0 and a null name.
                            wr.EntryId = entryId;
                            wr.EntryName = entry.Name;
                            wr.EntryPath = entryPath;

                            // Create user token
                            string userToken = MakeUserToken(repo);

                            // Launch the workflow
                            Obnevio.Workflow.BusinessProcess.StartWorkflowResponse response =
                                startInstructions.StartWorkflow(
                                    new StartingWorkflowInformation()
                                    {
                                        EntryID = entryId,
                                        BusinessProcessId = businessProcessId,
                                        InitiatorSID = repo.SessionAdapter.UserIdentity.ToString(),
                                        InitiatorName = repo.SessionAdapter.UserName,
                                        ObnevioRepository = repo.Name,
                                        ObnevioServer = repo.SessionAdapter.HostName,
                                        ObnevioRepositoryGuid = repo.Guid.ToString(),
                                        EntryGuid = entry.Uuid.ToString(),
                                        FullPath = entryPath,
                                        ApplicationName = "Obnevio Connector (Obnevio Web Access)"
                                    },
                                    new string[] { "$userToken" }, new object[] { userToken });
                            if (response.ResponseErrorCode == ResponseErrorCode.NoError)
                            {
                                // Success
                                wr.Success = true;
                                wr.WorkflowInstanceId = response.WorkflowInstanceId;

                                // Publish audit event for starting a business process
                                RepositoryAccess.Audit.BusinessProcessAuditEvent bpAuditEvent = 
                                    new RepositoryAccess.Audit.BusinessProcessAuditEvent(bpInfo, repo.Session);
                                bpAuditEvent.AddEntry(entry);
                                bpAuditEvent.Report();
                            }
                            else
                            {
                                // Task could not be started
                                wr.Success = false;
                                wr.DetailedErrorMessage = response.DetailedErrorMessage;
                                wr.DetailedErrorCode = response.DetailedErrorCode;
                                wr.ResponseErrorCodeString = response.ResponseErrorCode.ToString();
                                // The instance ID is copied even when the start fails, in case the
                                // service returned one.
                                wr.WorkflowInstanceId = response.WorkflowInstanceId;
                            }
                        }
                        catch (Exception e)
                        {
                            // Record the error and move on
                            wr.Success = false;
                            // The full exception text, including the stack trace, goes back to the
                            // client in the result instead of a fault.
                            wr.DetailedErrorMessage = e.ToString();
                        }

                        results.Add(wr);
                    }

                    return results;
                }
                catch (Exception ex)
                {
                    throw ErrorHandler.Standardize(ex);
                }
            }
        }
        #endregion

        #region Debugging
        /// <summary>
        /// Gets the folder at the given path, creating it first if requested.
        /// </summary>
        /// <param name="repo">The current repository session.</param>
        /// <param name="path">The folder path.</param>
        /// <param name="createPath">True to create the path if it does not exist.</param>
        /// <returns>The folder at the path.</returns>
        public static FolderInfo GetParentFolder(WARepository repo, string path, bool createPath)
        {
            // Without createPath, the folder must already exist and GetFolderInfo fails if it does
            // not. With createPath, EntryHelper builds any missing folders along the path.
            if (!createPath)
            {
                return Obnevio.RepositoryAccess.Folder.GetFolderInfo(path, repo.Session);
            }
            else
            {
                return EntryHelper.GetFolderInfo(repo, path);
            }
        }

        /// <summary>
        /// Simple debugging for connector RPCs.
        /// </summary>
        public class ConnectorDebug : IDisposable
        {
            PerformanceWrapper m_perfWrapper = null;
            WebStatsWrapper m_statsWrapper = null;

            /// <summary>
            /// Constructs a new ConnectorDebug class.
            /// </summary>
            /// <param name="funcParam">The first parameter for the calling function.</param>
            public ConnectorDebug(params object[] funcParam)
            {
                if (Obnevio.WebAccess.Common.PerformanceMonitor.MonitoringEnabled())
                {
                    OperationContext context = new OperationContext();
                    string repoName = "";
                    try
                    {
                        string session = "";
                        if (System.Web.HttpContext.Current != null && System.Web.HttpContext.Current.Session != null)
                        {
                            session = System.Web.HttpContext.Current.Session.SessionID;
                        }
                        context.SessionID = StringUtil.SafeSessionId(session);

                        // By convention, the first parameter a web method passes in is its
                        // repository name. When there is none, the name is looked up from the
                        // logged-in session instead.
                        if (funcParam != null && funcParam.Length > 0 && funcParam[0] is string)
                        {
                            context.RepositoryName = ((string)funcParam[0]);
                        }
                        else if (!string.IsNullOrEmpty(session))
                        {
                            context.RepositoryName = WebAccessSessionInfo.LoggedInRepoFromSessionId(session);
                        }

                        // Fill in stats related values
                        repoName = context.RepositoryName;
                    }
                    catch (Exception e)
                    {
                        Logger.LogImportantException(e);
                    }

                    try
                    {
                        // Get the name of the calling function
                        System.Reflection.MethodBase caller = new System.Diagnostics.StackTrace(1).GetFrame(0).GetMethod();
                        string calledMethod = caller.DeclaringType.Name + "." + caller.Name;
                        // Both wrappers start timing here and stop in Dispose, so the using scope
                        // in each web method decides exactly what is measured.
                        m_statsWrapper = new WebStatsWrapper(WebStats.RequestHandlerType.Parser, repoName, calledMethod);
                        m_perfWrapper = Obnevio.WebAccess.Common.PerformanceMonitor.GetPerformanceWrapper("Integration Web Service", calledMethod, context);
                    }
                    catch (Exception e)
                    {
                        Logger.LogImportantException(e);
                    }
                }
            }

            /// <summary>
            /// Formats a potentially sensitive string for output.
            /// </summary>
            /// <param name="data">The string to format.</param>
            /// <returns>A fixed mask in place of the string.</returns>
            public static string FormatSensitive(string data)
            {
                return "<*****>";
            }

            #region IDisposable Members

            /// <summary>
            /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
            /// </summary>
            public void Dispose()
            {
                // Either wrapper can be null, either because monitoring was off or because its
                // setup threw and was logged above.
                if (null != m_perfWrapper)
                {
                    m_perfWrapper.Dispose();
                }
                if (null != m_statsWrapper)
                {
                    m_statsWrapper.Dispose();
                }
            }

            #endregion
        }
        #endregion
    }
}
