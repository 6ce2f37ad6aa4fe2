using System;
using System.Security.Principal;
using System.Web;
using System.Web.Configuration;
using System.Xml;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Obnevio.WebAccess.Common.Util;

using Obnevio.DocumentServices;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Records;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common.UserSettings;
using Web.Util.Collections;
using Obnevio.WebAccess.WebStorage;
using CollectionUtil = Obnevio.WebAccess.Common.Util.CollectionUtil;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// An import service for importing local files into Obnevio.
    /// </summary>
    [Serializable()]
    public class FileImportService : IImportService
    {
        public bool IsNewVersion = false;

        /// <summary>
        /// Whether to overwrite pages or appends them.
        /// </summary>
        public bool IsOverwrite = false;

        /// <summary>
        /// Version labels/stamps to apply to the new version of a document that is imported.
        /// </summary>
        public string[] VersionLabels;

        /// <summary>
        /// Comment to apply to the new document version of the doc being imported
        /// </summary>
        public string VersionComment;
        private Token m_token = null;
        private int m_importedEntryId = 0;

        /// <summary>
        /// WebAccess session
        /// </summary>
        private string m_sessionId;

        [NonSerialized]
        protected WebStorage.IStateServer m_webStorage = null;

        /// <summary>
        /// Storage location for progress information for the PDF import.
        /// </summary>
        [NonSerialized]
        protected WebStorage.IStorageCell<ImportProgress> m_taskInfoCell = null;

        /// <summary>
        /// A dictionary containing the list of canceled taks
        /// </summary>
        [NonSerialized]
        protected IDictionary<string, DateTime> m_canceledTasks;

        /// <summary>
        /// DocImport var.
        /// </summary>
        [NonSerialized()]
        private DocumentImporter m_DocumentImporter;

        /// <summary>
        /// the folder that we're importing to.  Only valid if we are in new document mode.
        /// </summary>
        [NonSerialized()]
        private FolderInfo m_folder;

        /// <summary>
        /// Progress of the import.
        /// </summary>
        private ImportProgress m_progress;

        /// <summary>
        /// Worker task running the import.
        /// </summary>
        [NonSerialized]
        private WAWorkerTask m_task;

        /// <summary>
        /// Whether image pages were imported into the document.
        /// </summary>
        private bool m_didImportImagePages;

        /// <summary>
        /// Token of the PDF import, if any.
        /// </summary>
        private Token m_pdfImportID;

        /// <summary>
        /// The document being imported.
        /// </summary>
        private DocumentInfo m_newDoc;

        /// <summary>
        /// Repository the import goes to.
        /// </summary>
        protected WARepository m_repo;

        /// <summary>
        /// Login info if anonymous.
        /// </summary>
        [NonSerialized]
        protected LoginInfo m_loginInfo;

        /// <summary>
        /// Number of warnings encountered during the import
        /// </summary>
        public int WarningCount
        {
            get { return m_progress.WarningCount; }
        }

        /// <summary>
        /// If there are any warnings, this property is set to True to indicate that a warning log file 
        /// will be available for the import.  Users can retrieve the entry id of the log file by using 
        /// ProcessRequest( DownloadWarningLogRequest ) api
        /// </summary>
        public bool HasWarningLog
        {
            get { return m_progress.HasWarningLog; }
        }

        /// <summary>
        /// The ImportProgress LogToken that can be used to write warnings during import.
        /// </summary>
        public string LogToken
        {
            get { return m_progress.LogToken; }
        }


        /// <summary>
        /// A list of attachments (MSG files)
        /// </summary>
        public MsgAttachEntry[] MsgAttachmentEntries { set; get; }

        /// <summary>
        /// Token for asynchronous, hence the task name.
        /// </summary>
        public Token Token
        {
            get { return m_token; }
        }

        /// <summary>
        /// Gets the importedEntryId if defined.
        /// </summary>
        /// <value>The importedEntryId</value>
        public int importedEntryId
        {
            get { return m_importedEntryId; }
        }

        /// <summary>
        /// Gets the template match list.  Currently only used by the briefcase service.
        /// </summary>
        /// <value>BriefcaseTemplateConfigureInfoList</value>
        public BriefcaseTemplateConfigureInfoList TemplateMatchList
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the session Id
        /// </summary>
        public string SessionId
        {
            get { return m_sessionId; }
        }

        /// <summary>
        /// Name of the entry being imported
        /// </summary>
        [NonSerialized]
        private string m_entryName = "";

        /// <summary>
        /// Writes Progress to server
        /// </summary>
        private void SaveProgress()
        {
            InitializeWebStorage();
            m_taskInfoCell.Write(m_progress);
        }


        /// <summary>
        /// Initializes the web storage.
        /// </summary>
        protected void InitializeWebStorage()
        {
            // Both fields are NonSerialized, so they are rebuilt lazily from m_repo after
            // deserialization.
            if (m_webStorage == null)
            {
                m_webStorage = m_repo.WebStorage;
            }

            if (m_taskInfoCell == null)
            {
                // storage for this import
                m_taskInfoCell = m_webStorage.GetStorage<ImportProgress>("ImportProgress/" + m_token, WebStorage.WebStorageTech.State, WebStorage.WebStorageType.Application);
            }
        }

        /// <summary>
        /// Returns true if the task has been canceled.
        /// </summary>
        /// <returns></returns>
        protected bool IsCanceled()
        {
            try
            {
                InitializeWebStorage();
                // Any failure to read the cancel state counts as not canceled, so storage problems
                // never abort an import.
                return WATaskManager.IsTaskCanceled(m_repo, m_token);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }

            // If an exception happened or value in web storage not found, it means
            // the task hasn't been canceled.
            return false;
        }

        //Total number of image pages being uploaded
        private int m_totalImagePagesImported = -1;


        /// <summary>
        /// Constructs a DocView Import Client and PutFileController identified with the
        /// specified asynchronous and stateless tokens.
        /// </summary>
        public FileImportService(WARepository repo, DocumentImporter docImporter, FolderInfo folder,
            string entryName, Token token, string sessionId)
        {
            m_repo = repo;
            m_DocumentImporter = docImporter;
            m_folder = folder;
            m_entryName = entryName;
            m_token = token;
            MsgAttachmentEntries = null;
            m_sessionId = sessionId;
            m_progress = new ImportProgress();
            InitializeWebStorage();
        }

        /// <summary>
        /// Constructs an import service based off a ImportTask from browser request.
        /// </summary>
        public FileImportService(WARepository repo, DocumentImporter docImporter, FolderInfo folder,
            string entryName, Token token, ImportTask task, string sessionId)
            : this(repo, docImporter, folder, entryName, token, sessionId)
        {
            FileToken = task.FileToken;
            ExtensionType = task.ExtensionType;
            MetadataChanges = task.MetadataChanges;
            GenerateSearchText = task.GenerateText;
            IndexPages = task.IndexPages;
            MsgOptions = task.MsgOptions;
            PdfOptions = task.PdfOptions;
            CheckInDocId = task.CheckInDocID;
            ClassificationLevel = task.ClassificationLevel;
            GeoLocationOptions = task.GeoLocationOptions;
            MultiPageGroupID = task.MultiPageGroupID;
            OCRLanguage = task.OCRLanguage;
        }

        /// <summary>
        /// Constructs an import service based off a FileImportService.Params object.
        /// </summary>
        /// <param name="repo"></param>
        /// <param name="docImporter"></param>
        /// <param name="folder"></param>
        /// <param name="entryName"></param>
        /// <param name="token"></param>
        /// <param name="task"></param>
        /// <param name="sessionId"></param>
        public FileImportService(WARepository repo, DocumentImporter docImporter, FolderInfo folder,
            string entryName, Token token, FileImportService.Params task, string sessionId)
            : this(repo, docImporter, folder, entryName, token, sessionId)

        {
            FileToken = task.UploadToken;
            ExtensionType = task.ExtensionType;
            MetadataChanges = task.MetadataChanges;
            GenerateSearchText = task.GenSearchText;
            MsgOptions = task.MsgOptions;
            PdfOptions = task.PdfOptions;
            CheckInDocId = task.CheckInDocID;
            MultiPageGroupID = task.MultiPageGroupID;
        }

        /// <summary>
        /// Callback fired when the doc importer has created a page in the document.
        /// Updates the progress cell with page info and percent complete.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void docImport_PageImported(object sender, PageImportedEventArgs args)
        {
            // The percent uses integer math. Example: page 3 of 8 gives 300/8 = 37.
            int lastPage = args.LastPage;
            m_totalImagePagesImported = lastPage;
            m_progress.PercentComplete = args.PageNumber * 100 / lastPage;
            if (args.PageNumber > 0)
                m_progress.importState = Import_State.IN_PROGRESS;
            SaveProgress();

            // handle interrupt
            if (IsCanceled())
            {
                ((DocumentImporter)sender).CancelImport();
            }

            // keep worker thread alive
            if (m_task != null)
            {
                m_task.PingTask();
            }
        }

        /// <summary>
        /// Called when an alert for PDF import is raised.
        /// </summary>
        /// <param name="alert">Alert message</param>
        public void pdfImport_SendAlert(string alert)
        {
        }

        /// <summary>
        /// Updates progress info by querying the PDF import status.
        /// </summary>
        public void UpdatePdfImportProgress()
        {
            // Once a state is final (FAILED or COMPLETE), later polls do not overwrite it with the
            // PDF importer's state.
            if (m_pdfImportID != null && m_progress.importState != Import_State.FAILED &&
                m_progress.importState != Import_State.COMPLETE)
            {
                // Last info of PDF Importer's progress is saved to the database after it's finished. 
                // In this function we read from the database and assign it 
                PdfImportProgress pdfp = PdfImporterManager.GetProgress(m_repo, m_pdfImportID);
                m_progress.PercentComplete = pdfp.PercentComplete;
                m_progress.importState = pdfp.State == PdfImportState.COMPLETE ? Import_State.COMPLETE : Import_State.IN_PROGRESS;
                SaveProgress();
            }
        }

        private bool NeedsImmediateIFilter(FolderInfo parent)
        {
            // These folders need text extracted at import time because the document is versioned
            // or frozen right after.
            return IsNewVersion || parent.AutoVersionChildren || (parent.IsRecordFolder && Freeze.GetFreezes(parent.Id, parent.Session).Count > 0);
        }

        public Token FileToken { set; get; }

        public string ExtensionType { set; get; }

        public MetadataChanges MetadataChanges { set; get; }

        public bool GenerateSearchText { set; get; }

        public bool IndexPages { set; get; }

        public Dictionary<string, object> MsgOptions { set; get; }
        public Dictionary<string, object> PdfOptions { set; get; }
        public int CheckInDocId { set; get; }
        public int ClassificationLevel { set; get; }

        public string VolumeName { set; get; }

        public Dictionary<string, object> GeoLocationOptions { set; get; }

        public string MultiPageGroupID { set; get; }

        public string OCRLanguage { set; get; }

        /// <summary>
        /// Starts the import worker process. Once the import is done, it deletes the temp file
        /// that it uploaded.
        /// </summary>
        /// <param name="loginInfo"></param>
        public void StartImport(WebAccessSession WASession, LoginInfo loginInfo = null)
        {
            // The worker task lives only for the duration of the import; m_task is used for pings
            // while it is running.
            using (WAWorkerTask wt = new WAWorkerTask("FileImportService.StartImport", m_sessionId, FileToken, 30))
            {
                // Reconnects the repository for this web session, since the stored one may belong
                // to another request.
                this.m_repo = ConnectionManager.GetRepositoryHelper(WASession, this.m_repo.Name);
                this.m_loginInfo = loginInfo;
                m_task = wt;
                StartImportHelper();
            }
        }


        protected void StartImportHelper()
        {
            DocumentImporter docImport = null;
            try
            {
                DocumentInfo newDoc = new DocumentInfo(m_repo.Session);

                docImport = m_DocumentImporter;

                // A preset Document means the importer targets an existing document (new version
                // or overwrite); otherwise a new document is created in m_folder with a unique
                // name.
                if (docImport.Document == null)
                {
                    // Create document
                    newDoc.Create(
                        this.m_folder,
                        this.m_entryName,
                        VolumeName,
                        EntryNameOption.CreateUniqueName);
                    docImport.Document = newDoc;
                }

                m_newDoc = docImport.Document;
                m_newDoc.Session = (Session)m_repo.Session;

                m_progress.PercentComplete = 0;
                m_importedEntryId = 0;
                m_progress.importState = Import_State.UNKNOWN;
                SaveProgress();

                ISessionLocale currentLocale = m_repo.SessionAdapter.GetSessionLocale();
                WAUserSettings userSettings = m_repo.SettingsCache.GetUserSettings(m_repo, true);
                m_newDoc.Language = this.OCRLanguage;

                // Can not import without an uploaded file
                if (FileToken == null)
                {
                    throw new Exception(StringTable.GetString("IMPORT_FAILED_TO_FIND_FILE_TIMEOUT"));
                }

                // Clear annotations of the existing pages
                if (IsNewVersion || IsOverwrite)
                {
                    foreach (PageInfo page in m_newDoc.GetPageInfos())
                    {
                        foreach (AnnotationBase annotation in page.GetAnnotations())
                        {
                            page.DeleteAnnotation(annotation.ItemId);
                        }
                        page.Save();
                    }
                }

                string localFileExtension = UploadManager.GetFileExt(FileToken);
                // remove the extension but keep the name untouched
                string localFileName = Path.GetFileNameWithoutExtension(UploadManager.GetFileName(FileToken));
                DateTime localLastModified = UploadManager.GetLastModifiedDate(FileToken);
                // Apply import properties
                ImportProperties importProps = new ImportProperties
                {
                    Name = localFileName,
                    Extension = localFileExtension,
                    LastModified = localLastModified,
                };

                // Apply document fields and tags
                if (CheckInDocId > 0)
                {
                    //No need to unlock checkOutDocInfo, as it is in entry lock and it is freed once
                    //this web service is completed
                    EntryInfo checkOutDocInfo = Entry.GetEntryInfo(CheckInDocId, m_repo.Session);
                    DocumentInfo checkOutDaoc = null;
                    // A shortcut is followed to its target document; any other entry type leaves
                    // checkOutDaoc null.
                    if (checkOutDocInfo.EntryType == EntryType.Document)
                    {
                        checkOutDaoc = (DocumentInfo)checkOutDocInfo;
                    }
                    else if (checkOutDocInfo.EntryType == EntryType.Shortcut)
                    {
                        ShortcutInfo shortcutInfo = (ShortcutInfo)checkOutDocInfo;
                        if (shortcutInfo.TargetType == EntryType.Document)
                        {
                            checkOutDaoc = Document.GetDocumentInfo(shortcutInfo.TargetId, m_repo.Session);
                        }
                    }

                    //Transfer doc fields && tags && links from checkOutDaoc to the newly imported doc.
                    if (m_newDoc != null)
                    {
                        copyDocumentFieldsTags(checkOutDaoc, m_newDoc, m_repo);
                        // Links are copied only when the current user holds the persistent lock,
                        // which marks this as the user's own check-out.
                        if (checkOutDaoc.IsPersistentlyLocked && checkOutDaoc.PersistentLock.Owner == m_repo.SessionAdapter.UserIdentity)
                        {
                            copyDocumentLinks(checkOutDaoc, m_newDoc);
                        }
                    }

                    if (MetadataChanges != null)
                    {
                        MetadataWrapper metaWrapper = new MetadataWrapper(m_repo, new EntryInfo[] { m_newDoc }, importProps, null);
                        metaWrapper.UpdateMetadata(MetadataChanges, currentLocale);
                    }
                    m_repo.MetadataServiceManager.InvalidMetadataCache(m_repo.Name, checkOutDaoc.Id);
                }
                else
                {
                    // Metadata is applied only when it changes something; an empty change set
                    // falls through to assigning the default template instead.
                    if (MetadataChanges != null && ((MetadataChanges.fieldChanges.Length > 0) ||
                        (MetadataChanges.linkChanges.Length > 0) || (MetadataChanges.tagChanges.Length > 0) ||
                        (MetadataChanges.newTemplateId > 0) || (MetadataChanges.removeTemplate)))
                    {
                        MetadataWrapper metaWrapper = new MetadataWrapper(m_repo, new EntryInfo[] { m_newDoc }, importProps, null);
                        try
                        {
                            metaWrapper.UpdateMetadata(MetadataChanges, currentLocale);
                        }
                        catch (ObnevioRepositoryException ex)
                        {
                            // Error code 9174 is treated as a warning, so the import continues
                            // with the remaining metadata applied.
                            if (ex.ErrorCode == 9174) // I_METADATA_PART_FAILED_AUTONUMBER
                            {
                                // this is a warning.  don't fail import
                            }
                            else
                            {
                                m_progress.metadataError = true;
                                SaveProgress();
                                throw new Exception(string.Format(StringTable.GetString("IMPORT_METADATA_FAILED_FORMATTER"), ex.Message));
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.LogInformationalException(ex);
                            {
                                m_progress.metadataError = true;
                                SaveProgress();
                                throw new Exception(string.Format(StringTable.GetString("IMPORT_METADATA_FAILED_FORMATTER"), ex.Message));
                            }
                        }
                    }
                    else
                    {
                        // If no metadata has been assigned, go ahead and assign template by default.
                        try
                        {
                            MetadataUtility.AssignDefaultTemplate(m_newDoc, userSettings, m_repo);
                        }
                        catch (Exception e)
                        {
                            Logger.LogInformationalException(e);
                            m_progress.metadataError = true;
                            SaveProgress();
                            throw;
                        }
                    }
                }

                string localFile = null;
                List<string> localFiles = null;

                // A multi-page group imports every file in the group into one document; otherwise
                // only the single FileToken file is used, and localFile stays null in the group
                // case.
                if (!string.IsNullOrEmpty(MultiPageGroupID))
                {
                    localFiles = new List<string>();
                    foreach (Token token in UploadManager.GetFileTokensInGroup(MultiPageGroupID))
                    {
                        string localFilePath = UploadManager.GetReadOnlyFilePath(token);
                        if (string.IsNullOrEmpty(localFilePath) || !File.Exists(localFilePath))
                        {
                            throw new Exception(StringTable.GetString("UPLOADED_FILE_NOT_FOUND"));
                        }
                        localFiles.Add(localFilePath);
                    }
                }
                else
                {
                    localFile = UploadManager.GetReadOnlyFilePath(FileToken);
                    if (string.IsNullOrEmpty(localFile) || !File.Exists(localFile))
                    {
                        throw new Exception(StringTable.GetString("UPLOADED_FILE_NOT_FOUND"));
                    }
                }

                if (ExtensionType.Equals("Image"))
                {
                    if (localFile != null)
                    {
                        m_didImportImagePages = true;
                        docImport.ImportImages(localFile);
                    }
                    else
                    {
                        // If there are multiple image files uploaded, they get imported one after another.
                        docImport.PagePosition = -1; // LF pos parm for last page
                        for (int i = 0; i < localFiles.Count; i++)
                        {
                            docImport.ImportImages(localFiles[i]);
                        }
                    }
                }
                else if (ExtensionType.Equals("Electronic"))
                {
                    // Process msg option before electronic doc so that we have the correct content type
                    // when we import edoc
                    try
                    {
                        if (MsgOptions != null && MsgOptions.ContainsKey("isValid"))
                        {
                            string sOrigExt = UploadManager.GetFileExt(FileToken);
                            ProcessOutlookMsg(m_repo, docImport, localFile, MsgOptions, MetadataChanges, sOrigExt);
                        }
                    }
                    catch (NotAnEmailException)
                    {
                        // swallow exception; if settings are set to use email, we would want the file to import regardless.
                    }

                    if (string.Equals(localFileExtension, ".pdf", StringComparison.InvariantCultureIgnoreCase))
                    {
                        ProcessPDF(docImport, localFile, FileToken, loginInfo: m_loginInfo);
                    }
                    else
                    {
                        docImport.ImportEdoc(UploadManager.GetMimeType(FileToken), localFile);
                        m_newDoc.Extension = localFileExtension.Replace(".", "");
                    }
                    m_newDoc.Save();

                    // For PDFs the user's text-extraction setting overrides the request's
                    // GenerateSearchText.
                    bool shouldExtractText = GenerateSearchText;
                    if (string.Equals(localFileExtension, ".pdf", StringComparison.InvariantCultureIgnoreCase))
                    {
                        shouldExtractText = userSettings.UseIFilterPdfTextExtract;
                    }
                    if (shouldExtractText)
                    {
                        try
                        {
                            m_progress.extractedText = true;
                            SaveProgress();

                            using (TextExtractionWrapper textExtractor = new TextExtractionWrapper())
                            {
                                if (textExtractor.IsExtensionSupported(m_newDoc.Extension))
                                {
                                    textExtractor.Extract(m_newDoc, false);
                                }
                                else
                                {
                                    string extensionExistsWarning = StringTable.GetString("TEXT_EXTRACT_IFILTER_NOT_INSTALLED_EXT");
                                    string noExtensionWarning = StringTable.GetString("TEXT_EXTRACT_IFILTER_NOT_INSTALLED_NO_EXT");

                                    string warnMsg = string.IsNullOrEmpty(m_newDoc.Extension) ? noExtensionWarning : string.Format(extensionExistsWarning, m_newDoc.Extension);

                                    Logger.LogMessage(Logger.LogLevel.Informational, warnMsg);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // We don't want to throw here because we want to continue with the rest of the import
                            Logger.LogImportantException(e);
                        }
                    }
                }
                else
                {
                    // Text type entry
                    if (ExtensionType.Equals("Text"))
                    {
                        // Import as Text if conversion set to Text
                        docImport.ImportText(localFile);
                    }
                    else
                    {
                        // Unknown ext with auto conversion, import as electronic
                        docImport.ImportEdoc(UploadManager.GetMimeType(FileToken), localFile);
                        m_newDoc.Extension = localFileExtension.Replace(".", "");
                        m_newDoc.Save();

                        // If unknown, assume that it is electronic
                        try
                        {
                            using (TextExtractionWrapper textExtractor = new TextExtractionWrapper())
                            {
                                if (textExtractor.IsExtensionSupported(m_newDoc.Extension))
                                {
                                    textExtractor.Extract(m_newDoc, false);
                                }
                                else
                                {
                                    string extensionExistsWarning = StringTable.GetString("TEXT_EXTRACT_IFILTER_NOT_INSTALLED_EXT");
                                    string noExtensionWarning = StringTable.GetString("TEXT_EXTRACT_IFILTER_NOT_INSTALLED_NO_EXT");

                                    string warnMsg = string.IsNullOrEmpty(m_newDoc.Extension) ? noExtensionWarning : string.Format(extensionExistsWarning, m_newDoc.Extension);

                                    Logger.LogMessage(Logger.LogLevel.Informational, warnMsg);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // We don't want to throw here because we want to continue with the rest of the import
                            Logger.LogImportantException(e);
                        }
                    }
                }

                //Obtaining geotag
                ImportGeotag(m_repo, localFile, localFileExtension, m_newDoc, GeoLocationOptions);

                // Entries are written by ProcessOutlookMsgAttachments under each attachment's
                // upload token; when that attachment is imported later as its own upload, this
                // links it back to the email and removes the entry so it is used only once.
                IDictionary<String, MsgLinkData> allDict = m_webStorage.GetDictionary<MsgLinkData>("AppliedLinks", true, WebStorage.WebStorageTech.State, WebStorage.WebStorageType.Application);
                MsgLinkData msgLinkData;

                if (allDict.TryGetValue(FileToken.ToString(), out msgLinkData))
                {
                    // Create link
                    DocumentInfo importedDoc = Document.GetDocumentInfo(m_newDoc.Id, m_repo.Session);
                    DocumentInfo sourceDoc = Document.GetDocumentInfo(msgLinkData.SrcDocId, m_repo.Session);

                    SetExtEntryLink(m_repo, msgLinkData.LinkOpts, sourceDoc, importedDoc, true);
                    allDict.Remove(FileToken.ToString());
                }

                //Finish the import... metadata, named link, etc.
                FinishImport();

                // Index document after attaching metadata if not already done so.
                if (!m_repo.RepositoryOptions.AutomaticallyIndex)
                {
                    if (IndexPages)
                    {
                        DocumentInfo internalDoc = docImport.Document;
                        if (internalDoc != null)
                        {
                            internalDoc.Index();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Populate badFieldData so page is aware of bad values.
                if (m_newDoc != null)
                {
                    m_repo.SetBadFieldValues(m_newDoc);
                }

                // Exact type match only; subclasses of the imaging exception fall through and show
                // their own message.
                if (ex.GetType() == typeof(Obnevio.Imaging.ObnevioImagingException))
                {
                    // Display the user-friendly ObnevioImagingError instead of details in this exception,
                    // otherwise it would shove a bunch of unintelligible information to users.
                    FailImport(m_repo, m_token, m_progress, StringTable.GetString("OBNEVIO_IMAGING_ERROR"));
                }
                else
                {
                    FailImport(m_repo, m_token, m_progress, ex.Message);
                }

                // log exception
                Logger.LogImportantException(ex);
                // A password failure keeps the created document for the retry, and a new version
                // must never delete the existing document it was imported into.
                if (m_newDoc != null && !m_progress.needPassword && !IsNewVersion)
                {
                    try
                    {
                        m_newDoc.Delete();
                        m_newDoc.Save();
                    }
                    catch (Exception e)
                    {
                        Logger.LogInformationalException(e);
                        // eat exception because there isn't any recourse
                    }

                    try
                    {
                        m_newDoc.Dispose();
                    }
                    catch (Exception e)
                    {
                        Logger.LogInformationalException(e);
                        // eat exception because there isn't any recourse
                    }
                }
            }
            finally
            {
                // Skipped while a password is pending so the document stays locked for the resumed
                // import; a persistent lock belongs to a check-out and is left alone.
                if (m_newDoc != null && !m_progress.needPassword && !m_newDoc.IsPersistentlyLocked)
                {
                    m_newDoc.Unlock();
                }
            }
        }

        /// <summary>
        /// Called both from StartImportHelper and from ResumePdfImportHelper on a deserialized
        /// instance, so it must rely only on serialized state and storage rebuilt from m_repo.
        /// </summary>
        private void FinishImport()
        {
            // set classification on RM repos only
            bool hasClassificationPrivilege = false;
            if (m_repo.Session != null)
                hasClassificationPrivilege = m_repo.SessionAdapter.HasAllPrivileges(Privileges.Classification);

            // A negative ClassificationLevel means no level was chosen, so the document's level is
            // left unchanged.
            if (hasClassificationPrivilege && ClassificationLevel >= 0)
            {
                m_newDoc.ClassificationLevel = ClassificationLevel;
            }

            if (IsNewVersion)
            {
                // oldComment is not used again; the version comment simply replaces the document
                // comment.
                var oldComment = m_newDoc.Comment;
                m_newDoc.Comment = VersionComment;
                m_newDoc.Save();

                // When a new version has fewer image pages than the previous one, the extra
                // trailing pages are removed. Example: an old document with 10 pages and 6 new
                // pages deletes pages 7 to 10.
                if (m_didImportImagePages)
                {
                    var docStatistics = m_newDoc.GetStatistics();
                    // m_totalImagePagesImported stays -1 if no page event fired; in that case any
                    // nonzero count triggers a delete range that starts at 0.
                    if (docStatistics.ImagePageCount > m_totalImagePagesImported)
                    {
                        m_newDoc.DeletePages(new PageRange(m_totalImagePagesImported + 1, docStatistics.ImagePageCount));
                    }
                }

                if (m_newDoc.IsCheckedOut)
                {
                    m_newDoc.CheckIn();
                }
                // Restore labels and stamps

                VersionDetailsUpdater info = new VersionDetailsUpdater((DocumentVersion)m_newDoc.GetVersionHistory().Last());
                info.Update(VersionLabels, null);
                m_newDoc.Dispose();
            }
            else
            {
                m_newDoc.Save();
                m_newDoc.Unlock();
                m_newDoc.Dispose();
            }

            // The upload is released only after the document is saved, so a failure earlier leaves
            // the temp file available for a retry.
            UploadManager.RemoveFile(FileToken);

            m_progress.PercentComplete = 100;
            m_importedEntryId = m_newDoc.Id;

            m_progress.fileImportEntryId = this.m_newDoc.Id;
            m_progress.importedEntryId = m_newDoc.Id;
            m_progress.importState = Import_State.COMPLETE;
            m_progress.msgAttachments = MsgAttachmentEntries;
            SaveProgress();
        }



        /// <summary>
        /// Processes the attachments and distribution list of an email being imported.
        /// </summary>
        /// <param name="repo"></param>
        /// <param name="docImport"></param>
        /// <param name="filePath"></param>
        /// <param name="msgOptions"></param>
        private void ProcessOutlookMsg(WARepository repo, DocumentImporter docImport, string filePath, Dictionary<string, object> msgOptions, MetadataChanges mc, string origExtension)
        {
            string errMessage;
            string modifiedFilePath;
            using (IEmail msg = Email.OpenEmail(filePath, origExtension, repo.SettingsCache.GetUserSettings(repo, true)))
            {

                modifiedFilePath = ProcessOutlookMsgAttachments(repo, docImport, filePath, msgOptions, msg, mc);

                try
                {
                    ProcessOutlookMsgDistList(repo, docImport, msgOptions, msg, VolumeName);
                }
                catch (Exception ex)
                {
                    errMessage = StringTable.GetString("ERR_DIST_LIST") + " (" + ex.Message + ")";
                    // Distribution-list failures are recorded in the progress but do not stop the
                    // email import itself; a later success can overwrite this state.
                    FailImport(repo, m_token, m_progress, errMessage);
                }
            };

            // The email is swapped for the copy with attachments removed only after the IEmail is
            // disposed, since its file may still be open until then.
            if (!string.IsNullOrEmpty(modifiedFilePath) && !string.Equals(modifiedFilePath, filePath))
            {
                File.Delete(filePath);
                File.Move(modifiedFilePath, filePath);
            }
        }

        /// <summary>
        /// Processes attachments in an Outlook MSG file self-contained function.
        /// </summary>
        /// <param name="repo"></param>
        /// <param name="docImport">Doc import.</param>
        /// <param name="msgOptions">Post from browser</param>
        /// <param name="msg">Msg.</param>
        /// <returns></returns>
        private string ProcessOutlookMsgAttachments(WARepository repo, DocumentImporter docImport, string filePath, Dictionary<string, object> msgOptions, IEmail msg, MetadataChanges mc)
        {
            string modifiedFilePath = filePath;
            Dictionary<string, object> attachOpts = (Dictionary<string, object>)msgOptions["attachOpts"];
            // Nothing happens when the email has no attachments or the options dictionary is
            // empty, and the original path is returned unchanged.
            if (msg.Attachments.Count > 0)
            {
                if (attachOpts.Count > 0)
                {
                    bool[] leaveInMessage = ((IList)attachOpts["LeaveInMessage"]).Cast<bool>().ToArray();
                    bool[] extractAttachment = ((IList)attachOpts["Extract"]).Cast<bool>().ToArray();

                    bool applySettings = (bool)attachOpts["ApplySettings"];
                    Dictionary<string, object> linkOpts = (Dictionary<string, object>)attachOpts["Link"];

                    bool applyLink = CollectionUtil.IsValueSet(linkOpts, "enabled");

                    WaAttachment[] attachments = ExtractAttachmentAndSave(repo, msg, extractAttachment, m_sessionId);
                    // Attachments are extracted before they are stripped, while the message still
                    // contains them.
                    modifiedFilePath = RemoveAttachmentsAndSave(msg, leaveInMessage, filePath);

                    if (applySettings)
                    {
                        DocumentInfo[] docs = ImportExtractedAttachments(
                            attachments, docImport, VolumeName, repo);

                        ApplySettingsToImportedAttachments(repo, docs, applySettings, linkOpts, docImport, mc);

                        foreach (DocumentInfo doc in docs)
                        {
                            doc.Unlock();
                            doc.Save();
                        }
                    }
                    else
                    {
                        // Without ApplySettings, attachments are re-uploaded so the browser can
                        // import each one separately; the tokens are returned through
                        // progress.msgAttachments.
                        MsgAttachmentEntries = GetAttachListAndUpload(attachments, repo).ToArray();
                        if (applyLink)
                        {
                            DocumentInfo sourceDoc = docImport.Document;
                            if (sourceDoc != null)
                            {
                                IDictionary<String, MsgLinkData> allDict = m_webStorage.GetDictionary<MsgLinkData>("AppliedLinks", true, WebStorage.WebStorageTech.State, WebStorage.WebStorageType.Application);
                                MsgLinkData dataSet = new MsgLinkData(sourceDoc.Id, linkOpts);

                                foreach (MsgAttachEntry entry in MsgAttachmentEntries)
                                {
                                    // One shared link record is keyed by each attachment's upload
                                    // token and consumed in StartImportHelper when that attachment
                                    // is imported.
                                    allDict[entry.ImportToken.ToString()] = dataSet;
                                }
                            }
                        }
                    }
                }
            }

            return modifiedFilePath;
        }

        private static void ApplySettingsToImportedAttachments(WARepository repo,
            DocumentInfo[] docs, bool applySettings, Dictionary<string, object> linkOpts, DocumentImporter docImport, MetadataChanges mc)
        {
            DocumentInfo sourceDoc = docImport.Document;
            foreach (DocumentInfo importedDoc in docs)
            {
                SetExtEntryLink(repo, linkOpts, sourceDoc, importedDoc, true);
            }

            if (applySettings)
            {
                if (mc != null)
                {
                    MetadataWrapper metaWrapper = new MetadataWrapper(repo, docs, null);
                    try
                    {
                        metaWrapper.UpdateMetadata(mc, repo.SessionAdapter.GetSessionLocale());
                    }
                    catch (Exception ex)
                    {
                        Logger.LogInformationalException(ex);
                        throw new Exception(string.Format(StringTable.GetString("IMPORT_METADATA_FAILED_FORMATTER"), ex.Message));
                    }
                }
            }
        }


        private static List<MsgAttachEntry> GetAttachListAndUpload(WaAttachment[] attachmentPaths, WARepository repo)
        {
            List<MsgAttachEntry> list = new List<MsgAttachEntry>();
            foreach (WaAttachment attach in attachmentPaths)
            {
                var token = UploadManager.Put(attach.Path, Path.GetFileName(attach.Path), repo.ASPSessionID, false, Path.GetExtension(attach.Path), DateTime.MinValue);
                var attachName = Path.GetFileNameWithoutExtension(attach.Path);
                var attachExt = Path.GetExtension(attach.Path);
                list.Add(new MsgAttachEntry(attachName, token, attachExt, attach.ContentType));
            }
            return list;
        }

        /// <summary>
        /// This function takes extracted attachments (waAttach info) and imports
        /// them as documents next to the email document.
        /// </summary>
        /// <param name="attachments">Attachments.</param>
        /// <param name="docImport">Document import.</param>
        /// <param name="volumeName">Volume name.</param>
        /// <param name="repo">Repo.</param>
        private DocumentInfo[] ImportExtractedAttachments(WaAttachment[] attachments,
            DocumentImporter docImport, string volumeName, WARepository repo)
        {
            List<DocumentInfo> full = new List<DocumentInfo>();
            FolderInfo parentFolder = (FolderInfo)docImport.Document.GetParentFolder();
            WAUserSettings userSettings = repo.SettingsCache.GetUserSettings(repo, true);

            foreach (WaAttachment attachment in attachments)
            {
                string attachmentPath = attachment.Path;
                string contentType = attachment.ContentType;
                if (string.IsNullOrEmpty(contentType))
                {
                    contentType = FileTypeUtil.GetMimeType(attachmentPath);
                }
                DocumentImporter docPagesImport = new DocumentImporter();
                DocumentInfo newDoc = new DocumentInfo(repo.Session);

                string name = Path.GetFileNameWithoutExtension(attachmentPath);

                // Determine conversion type
                string conversionList = userSettings.ImportConversionList; // pulled from app/userlink user settings
                string type = FileImportType.GetDocumentType(Path.GetExtension(attachmentPath),
                    delegate()
                    {
                        return new FileStream(attachmentPath, FileMode.Open, FileAccess.Read);
                    }, conversionList);

                // Process extension
                if (type == "Electronic")
                {
                    // Add the extension to the file name to preserve it on import.
                    if (userSettings.RetainEdocFileExtensions)
                    {
                        name += System.IO.Path.GetExtension(attachmentPath);
                    }
                }

                try
                {
                    string defaultEmailName = userSettings.DefaultEmailName;
                    if (!string.IsNullOrWhiteSpace(defaultEmailName))
                    {
                        TokenReplacer tokens = new TokenReplacer(repo);
                        name = tokens.ReplaceTokens(defaultEmailName);
                        tokens.UpdateCount();
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }

                // attempt to recompress the attachments as well
                if (userSettings.ImportRecompressToJpeg)
                {
                    docPagesImport.RecompressImages = true;
                    docPagesImport.JpegQualityLevel = userSettings.ImportJpegCompressionQuality;
                }

                newDoc.Create(
                    parentFolder,
                    name,
                    volumeName,
                    EntryNameOption.CreateUniqueName);

                docPagesImport.Document = newDoc;

                if (type == "Image")
                {
                    docPagesImport.ImportImages(attachmentPath);
                    ImportGeotag(m_repo, attachmentPath, Path.GetExtension(attachmentPath), newDoc, GeoLocationOptions);
                }
                else if (type == "Electronic")
                {
                    if (attachmentPath.EndsWith(".pdf", StringComparison.InvariantCultureIgnoreCase))
                    {
                        try
                        {
                            ProcessPDF(docPagesImport, attachmentPath, null, false);
                        }
                        catch (Exception ex)
                        {
                            // A password-protected PDF attachment is skipped so the email and its
                            // other attachments still import; the empty document stays in the
                            // list.
                            if (IsBadPasswordMessage(ex.Message))
                            {
                                Logger.LogInformationalException(ex);
                                //eat the exception.... we don't want it to fail the entire email import import
                            }
                            else
                            {
                                throw;
                            }
                        }
                    }
                    else
                    {
                        docPagesImport.ImportEdoc(contentType, attachmentPath);
                    }
                }
                else if (type == "Text")
                {
                    docPagesImport.ImportText(attachmentPath);
                }

                full.Add(newDoc);
                try
                {
                    // Extracted temp files are deleted once imported; the msg_attach directory
                    // itself is not removed here.
                    if (File.Exists(attachmentPath))
                    {
                        File.Delete(attachmentPath);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogImportantException(ex);
                }
            }
            return full.ToArray();
        }

        /// <summary>
        /// The per-index flag is used when it exists; for indexes past the end, a uniform array
        /// decides, and a mixed or empty array falls back to user setting flag 32.
        /// </summary>
        private static bool ShouldExtractAttachment(WARepository repo, bool[] extractAttachment, int index)
        {
            //If extractOption is defined for all (length match), we can just use the value defined for that index.
            if (index < extractAttachment.Length)
            {
                return extractAttachment[index];
            }
            //if there are any values, then we can assume that they are all the same.
            else if (extractAttachment.Length > 0)
            {
                if (extractAttachment.All((val) => { return val; }))
                {
                    return true;
                }
                else if (extractAttachment.All((val) => { return !val; }))
                {
                    return false;
                }
            }
            //Can't tell because array isn't defined or has both values, resorting to settings.
            return (repo.SettingsCache.GetUserSettings(repo, true).MessageImportOptionFlags & 32) != 0;
        }

        /// <summary>
        /// Extracts the attachments to be extracted from the given email.
        /// </summary>
        /// <returns>An array of attachment properties, empty if no attachment is extracted.</returns>
        private static WaAttachment[] ExtractAttachmentAndSave(WARepository repo, IEmail msg, bool[] extractAttachment, string sessionId)
        {
            List<WaAttachment> attachments = new List<WaAttachment>();
            bool needCreateNew = false;

            //If there exists at least one attachment, we need to create a folder.
            for (int i = 0; i < msg.AttachmentCount; i++)
            {
                if (ShouldExtractAttachment(repo, extractAttachment, i))
                {
                    needCreateNew = true;
                }
            }

            if (needCreateNew)
            {
                // Generate path to create temp session directory
                string dirName = WAConfigHelper.GetTempDirectoryPath() + @"\Uploads";
                // The GUID gives each extraction its own directory, so concurrent imports in one
                // session cannot collide.
                string directory = Path.Combine(dirName, "msg_attach_" + repo.SafeSessionID + "_" + Guid.NewGuid().ToString());
                Directory.CreateDirectory(directory);

                // The Where index is the attachment's position in the message, matching the
                // indexes used to decide needCreateNew.
                foreach (IGenericAttachment attach in msg.Attachments.Where((attach, i) => { return ShouldExtractAttachment(repo, extractAttachment, i); }))
                {
                    // Attachments with the same name get " (2)", " (3)" and so on rather than
                    // overwriting each other.
                    string tempFilePath = GetUniqueFilePath(Path.Combine(directory, Path.GetFileName(attach.Filename)));
                    attach.Save(tempFilePath);
                    attachments.Add(new WaAttachment()
                    {
                        Directory = directory,
                        Path = tempFilePath,
                        ContentType = attach.ContentType
                    });
                }
            }

            return attachments.ToArray();
        }

        /// <summary>
        /// Processes a PDF document import. This function initiates the PDF import and checks its progress.
        /// </summary>
        /// <param name="docImport">Import object</param>
        /// <param name="localFile">path where file resides</param>
        /// <param name="fileToken">file token assigned when file is uploaded</param>
        /// <param name="loginInfo">login info if anonymous</param>
        private void ProcessPDF(DocumentImporter docImport, string localFile, Token fileToken, bool allowResume = true, LoginInfo loginInfo = null)
        {
            PdfImport_AlertMessageHandler alertHandler = new PdfImport_AlertMessageHandler(pdfImport_SendAlert);

            // Import options specified
            IPdfImport pdfImporter = null;
            if (PdfOptions != null)
            {
                bool genImages = false;
                GeneratePageTypeEnum genImageType = m_repo.SettingsCache.GetUserSettings(m_repo, true).GeneratePageType;

                // Get options from PDF options
                string pdfPassword = String.Empty;

                genImages = CollectionUtil.IsValueSet(PdfOptions, "genImages");
                // Overwrites the service-level flag, so the PDF option, not the task setting,
                // decides text generation for the rest of this import.
                GenerateSearchText = CollectionUtil.IsValueSet(PdfOptions, "genText");
                // When no "password" key exists, pdfPassword stays empty and the import runs
                // without a password.
                CollectionUtil.TryGetValue(PdfOptions, "password", out pdfPassword);

                if (genImages)
                {
                    // Get image options
                    CollectionUtil.TryGetValue(PdfOptions, "genImageType", out genImageType);
                }

                SaveProgress();
                pdfImporter = PdfImporterManager.CreateImportPdf(localFile,
                    fileToken, docImport.Document, pdfPassword,
                    genImages, genImageType, GenerateSearchText, alertHandler, this.m_token, this.m_repo, loginInfo);
            }
            else
            {
                pdfImporter = PdfImporterManager.CreateImportPdf(localFile,
                    fileToken, docImport.Document, string.Empty, alertHandler, this.m_token, this.m_repo);
            }


            // Saved before Start so a later resume can locate this PDF import even if Start throws
            // or the request ends.
            m_progress.PdfImportToken = pdfImporter.ID.ToString();
            SaveProgress();

            pdfImporter.Start();
            PdfImportProgress pdfProgress = pdfImporter.Progress;
            m_progress.PercentComplete = pdfProgress.PercentComplete;
            m_progress.extractedText = false;
            if (GenerateSearchText && docImport.Document.GetStatistics().TextPageCount > 0)
            {
                m_progress.extractedText = true;
            }
            // We only want progress to complete when PDF is done importing.
            if (pdfProgress.State != PdfImportState.COMPLETE)
            {
                // Only the top-level upload can be resumed; attachment PDFs pass false because
                // they have no file token and their failure is handled in
                // ImportExtractedAttachments.
                if (allowResume)
                {
                    // Persist this service in web storage so the import can be resumed.

                    WebStorage.IStorageCell<FileImportService> cell =
                        m_webStorage.GetStorage<FileImportService>("ResumeFileImportServiceEntry/" + m_token,
                            WebStorage.WebStorageTech.State, WebStorage.WebStorageType.Application);
                    // Serializes this whole service, including m_newDoc and m_progress, under the
                    // import token so ResumePdfImport and CancelPdfImport can find it by the same
                    // token later.
                    cell.Write(this);
                }

                // Throw an exception informing that import did not complete

                throw new Exception(pdfProgress.Message);
            }
            else
            {
                SaveProgress();
            }
        }

        /// <summary>
        /// Gets a unique file path (given a file path) by appending (2),(3) ... to the end of file name if it
        /// already exists.
        /// </summary>
        /// <param name="filePath">Path of file
        /// </param>
        /// <returns>New unique file path.</returns>
        private static string GetUniqueFilePath(string filePath)
        {
            string newFilePath = SanitizeFilePath(filePath);
            if (File.Exists(newFilePath))
            {
                string directory = Path.GetDirectoryName(newFilePath);
                string fileName = Path.GetFileNameWithoutExtension(newFilePath);
                string extension = Path.GetExtension(newFilePath);
                // The search starts at 2. Example: when "a.txt" exists, "a (2).txt" is tried, then
                // "a (3).txt".
                int count = 2;
                while (File.Exists(newFilePath))
                {
                    string newFileName = string.Format("{0} ({1}){2}", fileName, count, extension);

                    newFilePath = Path.Combine(directory, newFileName);
                    count++;
                }
            }
            return newFilePath;
        }

        // Remove invalid characters from the folder/filename
        private static string SanitizeFilePath(string filePath)
        {
            // the string to be sanitized is already split into directory and filename for us
            string directory = Path.GetDirectoryName(filePath);
            // Regex.Escape lets characters such as ']' or '\' appear inside the character class as
            // literals.
            string directoryInvalidRegStr = Regex.Escape(new string(Path.GetInvalidPathChars()));
            string directoryReplaceStr = String.Format("[{0}]", directoryInvalidRegStr);
            directory = Regex.Replace(directory, directoryReplaceStr, "_");

            // file name is the more quirky of the two
            string fileName = Path.GetFileName(filePath);
            string filenameInvalidRegStr = Regex.Escape(new string(Path.GetInvalidFileNameChars()));
            string filenameReplaceStr = String.Format("[{0}]", filenameInvalidRegStr);
            fileName = Regex.Replace(fileName, filenameReplaceStr, "_");

            return Path.Combine(directory, fileName);
        }

        /// <summary>
        /// Removes attachments that aren't supposed to be left in email.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="leaveInMessage"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private static string RemoveAttachmentsAndSave(IEmail msg, bool[] leaveInMessage, string filePath)
        {
            string modFilePath = filePath;
            // The message is rewritten only if at least one attachment is not left in it;
            // otherwise the original path is returned.
            bool needRemoveAttachment = leaveInMessage.Any((val) => { return !val; });

            if (needRemoveAttachment)
            {
                // The temp copy sits next to the original with the same extension, so the later
                // move stays on the same volume.
                string tempFileName = System.IO.Path.Combine(Path.GetDirectoryName(filePath), StringUtil.ChangeExtension("msgattach_" + Path.GetRandomFileName(), Path.GetExtension(filePath)));
                using (FileStream fs = File.Open(tempFileName, FileMode.OpenOrCreate))
                {
                    msg.Save(fs, needRemoveAttachment, leaveInMessage);
                    fs.Flush();
                }
                modFilePath = tempFileName;
            }

            return modFilePath;
        }

        /// For attaching distribution list recipents to email
        /// <summary>
        /// Creates a document of the distribution list.
        /// </summary>
        /// <param name="repo"></param>
        /// <param name="docImport"></param>
        /// <param name="msg"></param>
        private static void ProcessOutlookMsgDistList(WARepository repo, DocumentImporter docImport, Dictionary<string, object> msgOptions, IEmail msg, string volumeName)
        {
            // Only process distribution list if found in parameters
            Dictionary<string, object> distListOpts;
            if (!CollectionUtil.TryGetValue(msgOptions, "distListOpts", out distListOpts))
            {
                return;
            }

            // If not enabled, break
            if (!CollectionUtil.IsValueSet(distListOpts, "enabled"))
            {
                return;
            }

            DocumentInfo sourceDoc = docImport.Document;
            // Create doc of distribution list
            DocumentInfo checkedOutDoc = new DocumentInfo(sourceDoc.Session);
            // Unique naming means a second import of the same email does not collide with an
            // existing list document.
            string checkOutDocName = string.Format(StringTable.GetString("DISTRIBUTION_LIST_NAME_FORMATTER"), sourceDoc.Name);
            checkedOutDoc.Create((FolderInfo)sourceDoc.GetParentFolder(), checkOutDocName, volumeName, EntryNameOption.CreateUniqueName);

            try
            {
                // Add distribution list as text
                PageInfo newPage = checkedOutDoc.AppendPage();
                newPage.WriteTextPagePart(DistributionList.GetDistributionList(msg));
                newPage.Save();
                checkedOutDoc.Save();

                Dictionary<string, object> linkOpts = (Dictionary<string, object>)distListOpts["Link"];
                SetExtEntryLink(repo, linkOpts, sourceDoc, checkedOutDoc, false);
            }
            catch
            {
                // A half-built list document is removed, then the original error is rethrown to
                // the caller.
                try
                {
                    checkedOutDoc.Delete();
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                    // eat the exception, because there isn't any recourse
                }
                throw;
            }
            finally
            {
                checkedOutDoc.Dispose();
            }
        }

        /// <summary>
        /// Sets the link from the imported doc to a destination document (email distribution list or
        /// email attachment) via web parameters.
        /// </summary>
        /// <param name="repo"></param>
        /// <param name="importedDoc">Source doc (the email doc)</param>
        /// <param name="extDoc">Destination doc (attachment doc or dist list doc)</param>
        /// <param name="linkOpts">Link options config from browser AJAX call</param>
        /// <param name="attachment">Whether this is an attachment or a distribution list</param>
        private static void SetExtEntryLink(WARepository repo, Dictionary<string, object> linkOpts,
            DocumentInfo importedDoc, DocumentInfo extDoc, bool attachment)
        {
            // Check if entry link should be created
            if (CollectionUtil.IsValueSet(linkOpts, "enabled"))
            {
                int linkId = -1;
                EntryInfo sourceDoc = null, targetDoc = null;
                // An "enabled" option without a "LinkName" key throws here.
                String linkName = linkOpts["LinkName"].ToString();
                if (string.IsNullOrEmpty(linkName))
                {
                    return;
                }
                // Store linktype in settings
                WAUserSettings userSettings = repo.SettingsCache.GetUserSettings(repo, true);
                if (attachment)
                {
                    // The chosen link type is saved as the user's default for the next import.
                    userSettings.MessageImportAttachmentLinkType = linkName;
                }
                else
                {
                    userSettings.MessageImportDistributionListLinkType = linkName;
                }
                userSettings.Update();

                // Determine link id and doc Ids
                foreach (LinkDefinition def in repo.LinkDefinitions)
                {
                    if (def.sourceName == linkName)
                    {
                        linkId = def.id;
                        sourceDoc = importedDoc;
                        targetDoc = extDoc;
                    }
                    else if (def.targetName == linkName)
                    {
                        linkId = def.id;
                        sourceDoc = extDoc;
                        targetDoc = importedDoc;
                    }
                }

                // Only create link if link id set
                if (linkId > 0)
                {
                    sourceDoc.CreateLinkTo(targetDoc, linkId, "");
                }
            }
        }

        /// <summary>
        /// A static method that accepts parameters to fail an import operation and not throw. Usually used outside of the thread
        /// because the thread cannot be halted, and we cannot throw from an asynchronous call.
        /// </summary>
        /// <param name="repo">Repository.  This would not necessarily be the same as the m_repo in this class.</param>
        /// <param name="token">Asynchronous call token</param>
        /// <param name="progress">Import progress for subject import <seealso cref="ImportProgress"/></param>
        /// <param name="message">Message obj</param>
        public static void FailImport(WARepository repo, Token token, ImportProgress progress, string message)
        {
            // Obtain storage 
            WebStorage.IStorageCell<ImportProgress> progressCell = repo.WebStorage.GetStorage<ImportProgress>("ImportProgress/" + token, WebStorage.WebStorageTech.State, WebStorage.WebStorageType.Application);
            // Update progress
            progress.needPassword = IsBadPasswordMessage(message);
            progress.PercentComplete = 0;
            progress.importState = Import_State.FAILED;
            progress.errMessage = message;
            progressCell.Write(progress);
        }

        internal static bool IsBadPasswordMessage(string message)
        {
            // The comparison ignores case: both the message and the known phrases are lowered.
            message = message.ToLowerInvariant();
            //Checks whether message contains any of the bad password messages.
            return new string[] { "Password needed", "Invalid password", "Bad user password" }.Any((msg) => { return message.Contains(msg.ToLowerInvariant()); });
        }

        private static void copyDocumentLinks(DocumentInfo doc, DocumentInfo m_newDoc)
        {
            foreach (IEntryLinkInfo iLink in doc.GetEntryLinks(false))
            {
                Obnevio.RepositoryAccess.EntryLinkInfo eLink = (Obnevio.RepositoryAccess.EntryLinkInfo)iLink;
                // Both directions are recreated on the new document; incoming links are created
                // from the other entry's side.
                if (eLink.SourceId == doc.Id)
                {
                    m_newDoc.CreateLinkTo(Obnevio.RepositoryAccess.Entry.GetEntryInfo(eLink.TargetId, doc.Session), eLink.EntryLinkTypeId, eLink.Description);
                }
                else if (eLink.TargetId == doc.Id)
                {
                    try
                    {
                        // some users were reporting weird permissions issues where they are allowed to see/link but not unlink
                        // when the checkout doc was not a child folder...the remaining issues are taken care of in the client.
                        Obnevio.RepositoryAccess.Entry.GetEntryInfo(eLink.SourceId, doc.Session).CreateLinkTo(m_newDoc, eLink.EntryLinkTypeId, eLink.Description);
                    }
                    catch (Exception e)
                    {
                        if (e is AccessDeniedException)
                        {
                            Logger.LogInformationalException(e);
                            // eat the exception, we don't want this to stop checkin
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }
        }

        private static bool transferDocMetadata(DocumentInfo srcDoc, DocumentInfo destDoc, WARepository repo)
        {
            FieldValueCollection srcFieldVals = srcDoc.GetFieldValues();
            List<AssignedTag> srcTagCol = srcDoc.GetAssignedTags();
            FieldValueCollection destFieldVals = destDoc.GetFieldValues();
            List<AssignedTag> destTagCol = destDoc.GetAssignedTags();

            // The source field values are passed with the template, so the destination's current
            // values are replaced.
            destDoc.SetTemplate(srcDoc.TemplateName, srcFieldVals);
            // Existing destination tags are cleared first so only the source's tags remain.
            foreach (AssignedTag tag in destTagCol)
            {
                destDoc.UnassignTag(tag.TagId);
            }
            // apply template & tag from previous version
            foreach (AssignedTag tag in srcTagCol)
            {
                Obnevio.RepositoryAccess.TagInfo info = Obnevio.RepositoryAccess.Tag.GetInfo(tag.TagId, repo.Session);
                destDoc.AssignTag(info, tag.Comment);
            }
            destDoc.Save();
            return true;
        }

        private static void copyDocumentFieldsTags(DocumentInfo doc, DocumentInfo newDoc, WARepository repo)
        {
            if (MetadataSerializer.MetadataCacheExists(doc, repo))
            {
                updateMetadataFromCache(doc, newDoc, repo);
            }
            else
            {
                transferDocMetadata(doc, newDoc, repo);
            }
        }

        private static void updateMetadataFromCache(DocumentInfo doc, DocumentInfo newDoc, WARepository repo)
        {
            try
            {
                System.Xml.XmlDocument metadataCacheXmlDoc = MetadataSerializer.GetDocumentMetadataCache(doc, repo);
                if (metadataCacheXmlDoc != null)
                {
                    try
                    {
                        // Cannot use generic metadata wrapper here because the conversion to file info will deserialize the cache using id.
                        MetadataSerializer.Deserialize(metadataCacheXmlDoc, newDoc == null ? doc : newDoc, repo);

                        // successfully deserialized, remove metadata cache
                        MetadataSerializer.DeleteDocumentMetadataCache(doc, repo);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogInformationalException(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                // catch-all for unexpected exceptions
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// A static method that accepts parameters to resume a failed PDF import.
        /// </summary>
        /// <param name="token">Asynchronous call token.  Can be used to look up the task and re-run it</param>
        /// <param name="repo">Repo.  This will be the same as the repo of the caller and is un-connected at this point (but not stale)</param>
        /// <param name="password">Password for the pdf, if any.</param>
        public static void ResumePdfImport(Token token, WARepository repo, string password)
        {
            try
            {
                using (WAWorkerTask wt = new WAWorkerTask("FileImportService.ResumePdfImport", repo.ASPSessionID, token, 30))
                {
                    ResumePdfImportHelper(token, repo, password);
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
        }

        /// <summary>
        /// Runs in a worker without the original request: the service is rebuilt from the
        /// "ResumeFileImportServiceEntry/" cell written by ProcessPDF, and progress is read from
        /// the same "ImportProgress/" key that SaveProgress and FailImport use, so all three key
        /// formats must stay identical.
        /// </summary>
        protected static void ResumePdfImportHelper(Token token, WARepository repo, string password)
        {
            ImportProgress importProgress = null;
            FileImportService importService = null;
            try
            {
                WebStorage.IStateServer webStorage = repo.WebStorage;
                WebStorage.IStorageCell<FileImportService> resumeCell =
                    webStorage.GetStorage<FileImportService>("ResumeFileImportServiceEntry/" + token,
                        WebStorage.WebStorageTech.State, WebStorage.WebStorageType.Application);

                // Fields marked NonSerialized (web storage, task, document importer, folder, login
                // info) come back null on the rebuilt service, so only members that survive
                // serialization may be used from it here.
                importService = resumeCell.Read();

                // Get progress if already exists
                WebStorage.IStorageCell<ImportProgress> taskInfoCell
                    = webStorage.GetStorage<ImportProgress>("ImportProgress/" + token,
                        WebStorage.WebStorageTech.State, WebStorage.WebStorageType.Application);
                importProgress = taskInfoCell.Read();
                if (importProgress == null)
                {
                    throw new Exception("Import progress info not found for operation " + token);
                }
                // Reset progress message
                importProgress.needPassword = false;
                importProgress.importState = Import_State.IN_PROGRESS;
                taskInfoCell.Write(importProgress);

                // Resume the import
                Token pdfImportToken = Token.Parse(importProgress.PdfImportToken);
                PdfImporterManager.Restart(pdfImportToken, repo, password);
                PdfImportProgress pdfProgress = PdfImporterManager.GetProgress(repo, pdfImportToken);
                if (pdfProgress.State == PdfImportState.COMPLETE)
                {
                    // FinishImport saves progress through InitializeWebStorage, which rebuilds the
                    // storage cell from m_repo because the cell itself was not serialized.
                    importService.FinishImport();
                }
                else
                {
                    // Password was wrong or another error occurred resuming the import
                    FailImport(repo, token, importProgress, pdfProgress.Message);
                }
            }
            catch (Exception ex)
            {
                if (importProgress != null)
                {
                    FailImport(repo, token, importProgress, ex.Message);
                }

                Logger.LogImportantException(ex);

                // The document is kept when a password is still needed, so the user can retry, and
                // when it is a new version, because it is an existing document rather than one
                // created by this import.
                if (importService != null && (importProgress != null && (!importProgress.needPassword && !importService.IsNewVersion)))
                {
                    try
                    {
                        importService.m_newDoc.Delete();
                    }
                    catch (Exception e)
                    {
                        Logger.LogImportantException(e);
                    }

                    try
                    {
                        importService.m_newDoc.Dispose();
                    }
                    catch (Exception e)
                    {
                        Logger.LogImportantException(e);
                    }
                }
            }
        }

        public static void CancelPdfImport(Token token, WARepository repo)
        {
            FileImportService importService = null;
            try
            {
                importService =
                    repo.WebStorage.GetStorage<FileImportService>("ResumeFileImportServiceEntry/" + token,
                        WebStorage.WebStorageTech.State,
                        WebStorage.WebStorageType.Application).Read();
                // Only imports paused by ProcessPDF are stored; any other token has nothing to
                // undo.
                if (importService == null)
                {
                    // Nothing stored to resume, so nothing to cancel
                    return;
                }
                else if (importService.IsNewVersion)
                {
                    // A new-version import only gives up its check-out and lock; the existing
                    // document is kept.
                    if (importService.m_newDoc.IsCheckedOut)
                    {
                        importService.m_newDoc.UndoCheckOut();
                    }
                    if (importService.m_newDoc.IsLocked)
                    {
                        importService.m_newDoc.Unlock();
                    }
                }
                else
                {
                    if (importService.m_newDoc.IsLocked)
                    {
                        importService.m_newDoc.Unlock();
                    }
                    importService.m_newDoc.Delete();
                    importService.m_newDoc.Save();
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                // eat the error because there's nothing we can do
                return;
            }
        }


        private static void ImportGeotag(WARepository repo, String localFile, String extension, DocumentInfo newDoc, Dictionary<string, object> GeoLocationOptions)
        {
            try
            {
                double longitude = 0.0;
                double latitude = 0.0;
                bool setLocation = false;

                //Pull location from options
                if (GeoLocationOptions != null && GeoLocationOptions.ContainsKey("longitude"))
                {
                    // A value may arrive as a string or as a boxed decimal; any other type throws
                    // and is logged, and no location is set.
                    if (GeoLocationOptions["longitude"] is string)
                    {
                        // The invariant culture makes "12.5" parse the same regardless of server
                        // locale.
                        longitude = Double.Parse((string)GeoLocationOptions["longitude"], System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        longitude = (Double)(decimal)GeoLocationOptions["longitude"];
                    }
                    setLocation = true;
                }

                if (GeoLocationOptions != null && GeoLocationOptions.ContainsKey("latitude"))
                {
                    if (GeoLocationOptions["latitude"] is String)
                    {
                        latitude = Double.Parse((string)GeoLocationOptions["latitude"], System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        latitude = (Double)(decimal)GeoLocationOptions["latitude"];
                    }
                    setLocation = true;
                }

                //If location is not set (no location opts), attempt to set it from exif.
                if (!setLocation && String.Equals(extension, ".jpg", StringComparison.InvariantCultureIgnoreCase))
                {
                    ExifTagCollection exifCollection = new Obnevio.WebAccess.Common.Util.ExifTagCollection(localFile);
                    if (exifCollection.HasGPSLocation())
                    {
                        longitude = exifCollection.GetGPSLongitude();
                        latitude = exifCollection.GetGPSLatitude();
                        setLocation = true;
                    }
                }

                if (setLocation)
                {
                    // Convert long/lat into point
                    Byte[] geoData = null;
                    // A point at exactly 0,0 is treated as no location and nothing is stored.
                    if (longitude != 0 || latitude != 0)
                    {
                        Obnevio.RepositoryAccess.Spatial.Geometry geo = null;
                        double? elevation = null;
                        double? metric = null;
                        var point = new Obnevio.RepositoryAccess.Spatial.GeoPoint(longitude, latitude, elevation, metric);
                        // Both elevation and metric are always null here, so only the 2D branch
                        // runs.
                        if (!metric.HasValue && !elevation.HasValue)
                        {
                            // 2D - no value for either metric or elevation.
                            geo = new Obnevio.RepositoryAccess.Spatial.Point2D(point);
                        }
                        else if (metric.HasValue && !elevation.HasValue)
                        {
                            // PointM -- metric service is enabled
                            geo = new Obnevio.RepositoryAccess.Spatial.PointM(point);
                        }
                        else if (!metric.HasValue)
                        {
                            // PointZ
                            geo = new Obnevio.RepositoryAccess.Spatial.PointZ(point);
                        }
                        else
                        {
                            // PointZM
                            geo = new Obnevio.RepositoryAccess.Spatial.PointZM(point);
                        }

                        // 4326 is the spatial reference id passed with the WKT.
                        geoData = Obnevio.RepositoryAccess.Spatial.GeoConverter.WktToEwkb(geo.ToString(), 4326); //4326 from server code.

                        String locationDescription = "";
                        if (GeoLocationOptions != null && GeoLocationOptions.ContainsKey("locationDescription"))
                        {
                            locationDescription = (String)GeoLocationOptions["locationDescription"];
                        }

                        if (locationDescription == null)
                        {
                            locationDescription = "";
                        }

                        if (String.IsNullOrEmpty(locationDescription)) //No description provided in the options.
                        {
                            // Reverse geocoding is used only when no description was supplied; the
                            // first result is taken.
                            String[] results = Geocoding.ReverseGeocode(repo, longitude, latitude).ToArray();
                            if (results.Length > 0)
                            {
                                locationDescription = results[0];
                            }
                        }

                        newDoc.SetGeographyData(new EntryGeography() { GeoObject = geoData, Text = locationDescription });
                        newDoc.Save();
                    }

                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
        }

        /// <summary>
        /// Used to hold important import options.
        /// </summary>
        public class Params
        {
            public Token UploadToken { get; set; }
            public string ExtensionType { get; set; }
            public MetadataChanges MetadataChanges { set; get; }

            public bool GenSearchText { set; get; }

            public Dictionary<string, object> MsgOptions { set; get; }
            public Dictionary<string, object> PdfOptions { set; get; }

            public int CheckInDocID { set; get; }

            public string MultiPageGroupID { set; get; }

            /// <summary>
            /// Default constructor.
            /// </summary>
            /// <param name="repo">Repo.  This will either be current, or a repo saved in webstorage</param>
            /// <param name="uploadToken">Upload token given to the temp file on the server</param>
            /// <param name="multiPageGroupID">Group of uploaded files imported as one document, if any</param>
            public Params(WARepository repo, Token uploadToken, string multiPageGroupID)
            {
                UploadToken = uploadToken;
                ExtensionType = UploadManager.GetFileExt(UploadToken);
                WAUserSettings userSettingsObj = repo.SettingsCache.GetUserSettings(repo, true);
                string conversionList = userSettingsObj.ImportConversionList;

                // Replaces the raw extension set just above with the conversion type for this
                // user's list.
                ExtensionType = FileImportType.GetDocumentType(UploadToken, conversionList);

                string uploadedFilePath = UploadManager.GetReadOnlyFilePath(uploadToken);
                if (string.IsNullOrEmpty(uploadedFilePath))
                    throw new Exception(StringTable.GetString("UPLOADED_FILE_NOT_FOUND"));
                try
                {
                    MsgOptions = GetMsgOptionsFromSettings(uploadedFilePath, repo.Name, userSettingsObj);
                }
                catch (NotAnEmailException)
                {
                    // swallow exception because we will simply import it as a regular file.
                }

                GenSearchText = userSettingsObj.ExtractEdocTextOnImport;
                MultiPageGroupID = multiPageGroupID;
            }

            /// <summary>
            /// Obtain MSG options from user settings obj.  Note:  Needs to be a static method because we need multiple
            /// instances of this method in multiple places!
            /// </summary>
            /// <param name="msgPath"></param>
            /// <param name="curRepoName"></param>
            /// <param name="userSettingsObj"></param>
            /// <returns></returns>
            public static Dictionary<string, object> GetMsgOptionsFromSettings(string msgPath, string curRepoName, WAUserSettings userSettingsObj)
            {
                // Throws NotAnEmailException for non-email files, which the constructor catches so
                // MsgOptions stays null.
                using (IEmail msg = Email.OpenEmail(msgPath, userSettingsObj)) //Just want to make sure this is an email
                {
                    try
                    {
                        string from = msg.From;
                        //Parses the data for the JS dialog.
                        Dictionary<string, object> options = new Dictionary<string, object>();
                        options["isValid"] = true;

                        // Extract attachment options
                        options["attachOpts"] = GetAttachOpts(userSettingsObj, msg);

                        // Extract distribution list options
                        options["distListOpts"] = GetDistListOpts(userSettingsObj);
                        // Disposes before the using block disposes again, so IEmail.Dispose must
                        // tolerate a second call.
                        msg.Dispose();
                        return options;
                    }
                    catch (Exception ex)
                    {
                        Logger.LogInformationalException(ex);
                    }
                }
                return null;
            }

            /// <summary>
            /// Email attachment options, for serialization.
            /// </summary>
            [Serializable]
            internal class EmailAttachmentOptions
            {
                internal bool ApplySettings;
                internal object[] Extract;
                internal object[] LeaveInMessage;
                internal EmailLinkOptions Link;
            }

            /// <summary>
            /// For Serialization.
            /// </summary>
            [Serializable]
            internal class EmailLinkOptions
            {
                /// <summary>
                /// Whether the email attachments are linked against each other.
                /// </summary>
                internal bool enabled;
            }

            private static EmailAttachmentOptions GetAttachOpts(WAUserSettings userSettingsObj, IEmail msg)
            {
                int flags = userSettingsObj.MessageImportOptionFlags;
                bool extract = (flags & 32) == 32;
                // Bit 16 sets LeaveInMessage and bit 32 sets Extract for every attachment;
                // ProcessOutlookMsgAttachments reads these through IList, so each array must hold
                // booleans.
                bool leaveInMessage = (flags & 16) ==
                    16;

                // Bit 256 sets ApplySettings, which imports attachments directly next to the
                // email.
                bool enableImport = (flags & 256) == 256;
                // Init attachment options object

                EmailLinkOptions link = new EmailLinkOptions { enabled = false };
                object[] removeAttach = new object[msg.AttachmentCount];
                for (int i = 0; i < removeAttach.Length; i++)
                {
                    removeAttach[i] = leaveInMessage;
                }
                object[] extractAttach = new object[msg.AttachmentCount];
                for (int i = 0; i < extractAttach.Length; i++)
                {
                    extractAttach[i] = extract;
                }
                return new EmailAttachmentOptions { ApplySettings = enableImport, Link = link, LeaveInMessage = removeAttach, Extract = extractAttach };
            }

            private static Dictionary<string, object> GetDistListOpts(WAUserSettings userSettingsObj)
            {
                Dictionary<string, object> ret = new Dictionary<string, object>();

                Dictionary<string, object> link = new Dictionary<string, object>();
                link["enabled"] = false;
                ret["Link"] = link;
                int flags = userSettingsObj.MessageImportOptionFlags;
                // Bit 512 turns on the distribution-list document; its link is always disabled by
                // default.
                bool distList = (flags & 512) == 512;
                ret["enabled"] = distList;
                return ret;
            }
        }


    }
}
