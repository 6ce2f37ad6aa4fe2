/*
 * Runs a single file import into a repository document and keeps its progress, state and error
 * text where callers that poll the entry can read them. startImport unpacks the parameters and
 * applies metadata before any content is imported. For a check-in that metadata is copied from the
 * existing document; otherwise it comes from the supplied changes plus a default template. The
 * content is then imported according to its type, and FinishImport saves, unlocks or checks in the
 * document and marks the import complete. Message files are rewritten first, and their attachments
 * and distribution list are split out, either into sibling documents or into new upload tokens
 * that later entries link through a session map. PDFs go through a shared PDF import manager that
 * is polled, cancelled or resumed with a password, and any failure deletes the new document unless
 * a password is awaited or the import is a new version.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.Xml;
using System.Diagnostics;
using System.Web;
using System.Web.SessionState;
using System.Runtime.InteropServices;

using System.IO;
using DocumentProcessor91;
using LFSO91Lib;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common.Util;

using Obnevio.WebAccess.Common.OutlookStorage;

namespace Obnevio.WebAccess.Common
{
    public class FileImportServiceEntry : IImportServiceEntry
    {
        /// <summary>
        /// Error code compared, after ErrorHandler.ConvertToLfError, against COM failures from
        /// template assignment during a new-document import; a match is ignored so the file still
        /// gets imported.
        /// </summary>
        private const int PrivilegeRequiredToAssignTemplate = 9174;

        /// <summary>
        /// Pending alert from the PDF importer, set by pdfImport_SendAlert and cleared the first
        /// time AlertMessage reads it.
        /// </summary>
        private string m_alert = null;
        private int m_processID = 0;
        private int m_percentComplete = 0;
        private bool m_extractedText = false;
        private bool m_needPassword = false;
        private bool m_metadataError = false;
        /// <summary>
        /// Importer supplied at construction; its Document is the target document, and startImport,
        /// FinishImport and the message helpers all work on it.
        /// </summary>
        private IDocumentImporter m_internalObject = null;
        private string m_token = null;
        private int m_importedEntryId = 0;
        /// <summary>
        /// When true, FinishImport checks the document in as a new version with VersionComment and
        /// VersionLabels instead of unlocking it, and a failed import leaves the document in place
        /// rather than deleting it.
        /// </summary>
        public bool IsNewVersion = false;
        public string[] VersionLabels;
        public string VersionComment;
        private bool m_didImportImagePages = false;
        /// <summary>
        /// Page total last reported by docImport_PageImported; it stays -1 until an image page
        /// callback arrives, and FinishImport uses it to find pages beyond the imported set.
        /// </summary>
        private int m_totalImagePagesImported = -1;
        // new document instance to delete if import fails.
        private LFDocument newDoc = null;
        /// <summary>
        /// Upload token of the file being imported; FinishImport removes it from UploadManager, and
        /// startImport uses it as the key into the session's appliedLinks map.
        /// </summary>
        private string m_fileManToken;
        private string m_extType;
        private string m_path;
        private MetadataChanges m_metadataChanges;
        private bool m_genSearchText;
        private SessionCountObj m_sessionCountObject;
        /// <summary>
        /// Message-file options; startImport only treats the file as a message when this dictionary
        /// contains "isValid".
        /// </summary>
        private Dictionary<string, object> m_msgOptions;
        private Dictionary<string, object> m_pdfOptions;
        /// <summary>
        /// Id of an existing document (or of a shortcut to one) being checked in; 0 selects the
        /// new-document metadata path in startImport.
        /// </summary>
        private int m_checkInDocID = 0;
        /// <summary>
        /// Handle into PdfImporterManager, set only once a PDF import has been created; progress
        /// polling, cancel and resume all depend on it being non-null.
        /// </summary>
        private int? m_pdfImportID = null;

        /// <summary>
        /// Classification to apply in FinishImport; -1 means none, and only an ImportTask parameter
        /// sets it.
        /// </summary>
        private int m_classificationLevel = -1;

        /// <summary>
        /// Warning count and warning-log flag are both looked up in BriefcaseImporter by this
        /// entry's token rather than tracked by the entry.
        /// </summary>
        public int WarningCount
        {
            get
            {
                return BriefcaseImporter.GetBriefcaseWarningCount(m_token);
            }
        }

        public bool HasWarningLog
        {
            get { return BriefcaseImporter.GetBriefcaseHasWarningLog(m_token); }
        }

        // Massive violation of encapsulation
        public MsgAttachEntry[] MsgAttachmentTokens { get; set; }

        private Import_State m_currentImportState = Import_State.UNKNOWN;
        public Import_State CurrentImportState
        {
            get { return m_currentImportState; }
        }
        private string m_errorMessage = string.Empty;
        public string ErrorMessage
        {
            get { return m_errorMessage; }
            set { m_errorMessage = value; }
        }

        /// <summary>
        /// Read-once: a non-empty alert is returned and cleared in the same get, so a second read
        /// returns null until the PDF importer sends another alert.
        /// </summary>
        public string AlertMessage
        {
            get
            {
                string result = null;
                if (!string.IsNullOrEmpty(m_alert))
                {
                    result = m_alert;
                    m_alert = null;
                }
                return result;
            }
        }

        public int ProcessID
        {
            get { return m_processID; }
        }

        public int PercentComplete
        {
            get { return m_percentComplete; }
        }

        public bool ExtractedText
        {
            get { return m_extractedText; }
        }

        public bool NeedPassword
        {
            get { return m_needPassword; }
        }

        public bool MetadataError
        {
            get { return m_metadataError; }
        }

        public object InternalObject
        {
            get { return m_internalObject; }
        }

        public string Token
        {
            get { return m_token; }
        }

        public int importedEntryId
        {
            get { return m_importedEntryId; }
        }

        /// <summary>
        /// File imports do not do template matching, so this always returns null.
        /// </summary>
        public BriefcaseTemplateConfigureInfoList TemplateMatchList { get { return null; } }

        /// <summary>
        /// The importer's document must already exist; startImport casts it to LFDocument and
        /// treats it as the document to fill, or to delete on failure.
        /// </summary>
        public FileImportServiceEntry(IDocumentImporter docImporter, string token)
        {
            m_internalObject = docImporter;
            m_token = token;
            MsgAttachmentTokens = null;
        }

        /// <summary>
        /// Progress callback from the image importer. It records the total for later page trimming
        /// and the current process id, and the target flag is left untouched.
        /// </summary>
        public void docImport_PageImported(int cur, int total, ref bool target)
        {
            m_totalImagePagesImported = total;
            m_processID = Process.GetCurrentProcess().Id;
            // Integer percentage: page 3 of 8 gives 300 / 8 = 37. The state moves to IN_PROGRESS
            // only once at least one page has been reported.
            m_percentComplete = cur * 100 / total;
            if (cur > 0)
                m_currentImportState = Import_State.IN_PROGRESS;
        }

        public void pdfImport_SendAlert(string alert)
        {
            m_alert = alert;
        }

        /// <summary>
        /// Polled refresh of a PDF import. It does nothing before a PDF import exists or after the
        /// state is FAILED or COMPLETE, so a finished result is never overwritten.
        /// </summary>
        public void UpdatePdfImportProgress()
        {
            if (m_pdfImportID != null &&
                m_currentImportState != Import_State.FAILED &&
                m_currentImportState != Import_State.COMPLETE)
            {
                PdfImportProgress progress = PdfImporterManager.Instance.GetProgress(m_pdfImportID.Value);
                m_percentComplete = progress.PercentComplete;
                // Here every manager state other than COMPLETE reads as IN_PROGRESS, while in
                // startImport the same non-complete result is recorded as FAILED.
                m_currentImportState = (progress.State == PdfImportState.COMPLETE ? Import_State.COMPLETE : Import_State.IN_PROGRESS);
            }
        }

        /// <summary>
        /// True when text must be extracted right away: for a new version, when the parent folder
        /// auto-versions its children, or when it is a record folder with at least one freeze
        /// entry.
        /// </summary>
        private bool NeedsImmediateIFilter(ILFFolder parent)
        {
            return IsNewVersion ||
                parent.AutoVersionChildren ||
                (parent.IsRecordFolder && ((ILFRecordFolderProperties)parent.RecordFolderProperties).FreezeData.Count > 0);
        }
        
        /// <summary>
        /// Main import routine. It resets progress, extracts parameters, applies metadata, imports
        /// content by type, resolves any pending message-attachment link and calls FinishImport.
        /// Every exception lands in the single catch at the end, which marks the import failed.
        /// </summary>
        public void startImport(object data)
        {
            IDocumentImporter docImporter = null;
            try
            {
                docImporter = m_internalObject;
                // Stored in the field so FinishImport and the failure handler can reach the same
                // document that the importer fills.
                newDoc = (LFDocument)docImporter.Document;

                m_percentComplete = 0;
                m_importedEntryId = 0;
                m_currentImportState = Import_State.UNKNOWN;

                // Must run before anything below, because the session object, path, type and
                // options all come from the parameters.
                ExtractParameters(data);

                LFDatabase targetDb = ((ILFDocument)(docImporter.Document as LFDocument)).Database;
                WebAccessSession session = WebAccessSession.GetSessionObject(m_sessionCountObject.GetSession());
                UserSettings.UserSettings userSettings = session.ConnectionManager.GetUserSettings(targetDb);

                // An empty path means the upload could not be resolved, and it is reported through
                // the file-not-found timeout message before any content work starts.
                if (String.IsNullOrEmpty(m_path))
                {
                    string errorMsg = StringTable.GetString("IMPORT_FAILED_TO_FIND_FILE_TIMEOUT");
                    throw new Exception(errorMsg);
                }
                else if (m_checkInDocID > 0)
                {
                    // Check in changed document
                    ILFEntry entry = ((ILFDatabase)targetDb).GetEntryByID(m_checkInDocID);
                    // The check-in target may be a document or a shortcut to one; the shortcut's
                    // referenced document is used when it is a document.
                    LFDocument doc = null;
                    if (entry.EntryType == EntryTypeConstants.LFDOCUMENT)
                    {
                        doc = (LFDocument)entry;
                    }
                    else if (entry.EntryType == EntryTypeConstants.LFSHORTCUT)
                    {
                        ILFShortcut docShort = (ILFShortcut)entry;
                        if (docShort.EntryReferencedType == EntryTypeConstants.LFDOCUMENT)
                        {
                            doc = (LFDocument)docShort.EntryReferenced;
                        }
                    }
                    // Fields and tags always move from the existing document to the new one, but
                    // links are copied only when the existing document's persistent lock is held
                    // by the current user.
                    ILFPLockData plock = ((ILFDocument)doc).PLockData;
                    if (newDoc != null)
                    {
                        copyDocumentFieldsTags(doc, newDoc);
                        if (plock.IsLocked && plock.IsOwnedByMe)
                        {
                            copyDocumentLinks(doc, newDoc);
                        }
                    }

                    // On the check-in path, supplied metadata changes are applied on top of the
                    // copied metadata without the emptiness test or the privilege exemption used
                    // for new documents.
                    List<ILFHasTemplate> hastemplates = new List<ILFHasTemplate>(1);
                    hastemplates.Add((ILFHasTemplate)newDoc);
                    if (m_metadataChanges != null)
                    {
                        MetadataWrapper mw = new MetadataWrapper(hastemplates.ToArray());
                        mw.UpdateMetadata(m_metadataChanges, m_sessionCountObject);
                    }
                }
                else
                {
                    // New-document path: changes are applied only when at least one field, link or
                    // tag change or a new template id is present.
                    List<ILFHasTemplate> templates = new List<ILFHasTemplate>(1);
                    templates.Add((ILFHasTemplate)newDoc);
                    if (m_metadataChanges != null)
                    {
                        if (m_metadataChanges.fieldChanges.Length > 0
                            || m_metadataChanges.linkChanges.Length > 0
                            || m_metadataChanges.tagChanges.Length > 0
                            || m_metadataChanges.newTemplateId > 0)
                        {
                            MetadataWrapper mw = new MetadataWrapper(templates.ToArray());
                            try
                            {
                                mw.UpdateMetadata(m_metadataChanges, m_sessionCountObject);
                            }
                            catch (COMException comEx)
                            {
                                // Template-privilege errors are swallowed and the import carries
                                // on. Any other COM error, or any non-COM exception, sets
                                // MetadataError and rethrows with the formatted metadata-failed
                                // message.
                                int lfEx = ErrorHandler.ConvertToLfError(comEx.ErrorCode);
                                if (lfEx == PrivilegeRequiredToAssignTemplate)
                                {
                                    // Failed to assign template because user lacks privileges. 
                                    // Since the most important thing is for the files to be imported, ignore the error.
                                    // This means the user won't be able to see the metadata in the template, but they'll be able to 
                                    // assign their own templates.
                                }
                                else
                                {
                                    m_metadataError = true;
                                    string msg = string.Format(StringTable.GetString("IMPORT_METADATA_FAILED_FORMATTER"), comEx.Message);
                                    throw new Exception(msg);
                                }
                            }
                            catch (Exception e)
                            {
                                m_metadataError = true;
                                string msg = string.Format(StringTable.GetString("IMPORT_METADATA_FAILED_FORMATTER"), e.Message);
                                throw new Exception(msg);
                            }
                        }
                    }
                    // The default template is assigned after the supplied changes; a failure here
                    // also sets MetadataError before rethrowing.
                    try
                    {
                        MetadataUtility.AssignDefaultTemplate(newDoc, userSettings, targetDb);
                    }
                    catch (Exception e)
                    {
                        m_metadataError = true;
                        throw e;
                    }
                }

                // Content import by type string: "Image" imports image pages and enables trimming
                // in FinishImport, "Electronic" and "Text" use their own importers, and any other
                // value imports the file electronically and then always attempts text extraction.
                if (m_extType.Equals("Image"))
                {
                    m_didImportImagePages = true;
                    docImporter.ImportImagesFromFile(m_path);
                }
                else if (m_extType.Equals("Electronic"))
                {
                    // Message processing rewrites the file at m_path in place, so it has to run
                    // before ImportElectronicFile reads that path below.
                    if (m_msgOptions != null
                        && m_msgOptions != null && m_msgOptions.ContainsKey("isValid"))
                    {
                        ProcessOutlookMsg(docImporter, m_path, m_msgOptions, m_metadataChanges, m_sessionCountObject);
                    }
                    // PDF files skip ImportElectronicFile and go through PdfImporterManager, which
                    // returns the final progress from DoImportPdf.
                    if (Path.GetExtension(m_path).Equals(".pdf", StringComparison.InvariantCultureIgnoreCase))
                    {
                        PdfImport_AlertMessageHandler alertHandler = new PdfImport_AlertMessageHandler(pdfImport_SendAlert);
                        if (m_pdfOptions != null)
                        {
                            bool genImages = false;
                            string password = string.Empty;

                            // Each option is read only when present: missing genImages stays
                            // false, missing password stays empty, and missing genText keeps the
                            // value from the parameters.
                            if (m_pdfOptions.ContainsKey("genImages"))
                                genImages = (bool)m_pdfOptions["genImages"];
                            if (m_pdfOptions.ContainsKey("genText"))
                                m_genSearchText = (bool)m_pdfOptions["genText"];
                            if (m_pdfOptions.ContainsKey("password"))
                                password = (string)m_pdfOptions["password"];

                            // ExtractedText reports whatever PDF text generation was requested,
                            // before the import runs.
                            m_extractedText = m_genSearchText;

                            // Without a PDF options dictionary the import is created with an empty
                            // password and the manager's default image and text settings.
                            m_pdfImportID = PdfImporterManager.Instance.CreateImportPdf(m_path, newDoc, password, genImages, m_genSearchText, alertHandler, m_sessionCountObject);
                        }
                        else
                        {
                            m_pdfImportID = PdfImporterManager.Instance.CreateImportPdf(m_path, newDoc, string.Empty, alertHandler, m_sessionCountObject);
                        }

                        // A non-complete result is thrown with the manager's message. failImport
                        // then checks that message for the password strings, which decides whether
                        // the document survives for a resume.
                        PdfImportProgress progress = PdfImporterManager.Instance.DoImportPdf(m_pdfImportID.Value);

                        m_percentComplete = progress.PercentComplete;
                        m_currentImportState = (progress.State == PdfImportState.COMPLETE ? Import_State.COMPLETE : Import_State.FAILED);

                        if (progress.State != PdfImportState.COMPLETE)
                        {
                            throw new Exception(progress.Message);
                        }
                    }
                    else
                    {
                        docImporter.ImportElectronicFile(m_path);
                    }

                    // Immediate extraction after an electronic or PDF import runs only when search
                    // text is requested and NeedsImmediateIFilter holds for the parent folder.
                    // Extraction errors are logged and never fail the import.
                    if (m_genSearchText)
                    {
                        if (NeedsImmediateIFilter(((ILFDocument)newDoc).ParentFolder))
                        {
                            try
                            {
                                m_extractedText = true;
                                    TextExtractionWrapper textExtract = new TextExtractionWrapper();
                                    textExtract.Extract(newDoc, false);
                            }
                            catch (Exception thrown)
                            {
                                Logger.LogException(thrown);
                            }
                        }
                    }
                }
                else if (m_extType.Equals("Text"))
                {
                    docImporter.ImportTextFromFile(m_path);
                }
                else
                {
                    // Path to physical file
                    docImporter.ImportElectronicFile(m_path);
                    // Generate Search Text if enabled
                    try
                    {
                        // Extraction here ignores m_genSearchText, and its failures are only
                        // logged, so the import still completes.
                        TextExtractionWrapper textExtract = new TextExtractionWrapper();
                        textExtract.Extract(newDoc, false);
                    }
                    catch (Exception thrown)
                    {
                        Logger.LogException(thrown);
                    }
                }

                // Finishes a link left by an earlier message import: if this upload token has an
                // entry in the session map, the message document is linked to this newly imported
                // attachment.
                HttpSessionState httpSession = m_sessionCountObject.GetSession();
                if (httpSession != null
                    && httpSession["appliedLinks"] != null
                    && httpSession["appliedLinks"] is Dictionary<string, MsgLinkData>)
                {
                    Dictionary<string, MsgLinkData> appliedLinks = (Dictionary<string, MsgLinkData>) httpSession["appliedLinks"];
                    if (appliedLinks.ContainsKey(m_fileManToken))
                    {
                        MsgLinkData msgLinkData = appliedLinks[m_fileManToken];
                        // Both documents are re-fetched by id from the target database, so the
                        // link is made between current entries.
                        ILFDocument importedDoc = (ILFDocument)((ILFDatabase) targetDb).GetEntryByID(((ILFDocument)newDoc).ID);
                        ILFDocument extDoc = (ILFDocument)((ILFDatabase) targetDb).GetEntryByID(msgLinkData.SrcDocId);
                        // The argument order makes the message document the importedDoc side of
                        // SetExtEntryLink and this attachment the extDoc side.
                        SetExtEntryLink(msgLinkData.LinkOpts, extDoc, importedDoc);
                        appliedLinks.Remove(m_fileManToken);
                    }

                    // The map is removed from the session once every attachment token has been
                    // consumed.
                    if (appliedLinks.Count == 0)
                    {
                        httpSession.Remove("appliedLinks");
                    }
                }
                
                // Only reached when every step above succeeded; FinishImport is what sets COMPLETE
                // and the imported entry id.
                FinishImport();
            }
            catch (Exception e)
            {
                // If there is password issue, we should not delete the new document since another task will be created to continue the process.
                // We also should not delete the new document since the same document will be used to create a new version
                failImport(e.Message);
                Logger.LogException(e);
                // When a password is needed the document is kept for ResumePdfImport; a
                // new-version document belongs to an existing entry and is kept too. Otherwise
                // delete and dispose are each attempted, and their errors ignored.
                if (!m_needPassword && !IsNewVersion)
                {
                    // Exception occured during upload delete new document
                    try { ((ILFDocument)newDoc).Delete(); }
                    catch { }
                    try { ((ILFDocument)newDoc).Dispose(); }
                    catch { }
                }
            }
        }

        /// <summary>
        /// This method is used to extract parameters from the data sent to startImport.
        /// The data param may be an ArrayList, a Params object or an ImportTask.
        /// </summary>
        /// <param name="data"></param>
        private void ExtractParameters(object data)
        {
            // Positional ArrayList form: 0 type, 1 path, 2 upload token, 3 metadata changes, 4
            // search-text flag, 5 session object, then optional 6 check-in id, 7 message options
            // and 8 PDF options.
            if (data is ArrayList)
            {
                ArrayList paramObjs = (ArrayList)data;

                m_extType = (string)paramObjs[0];
                m_path = (string)paramObjs[1];
                m_fileManToken = (string)paramObjs[2];
                m_metadataChanges = (MetadataChanges)paramObjs[3];
                m_genSearchText = (bool)paramObjs[4];
                m_sessionCountObject = (SessionCountObj)paramObjs[5];
                m_checkInDocID = 0;
                // Optional slots are read only when the list is long enough; the check-in id falls
                // back to 0, and message options are taken only when slot 7 is a dictionary.
                if (paramObjs.Count >= 7)
                    m_checkInDocID = (int)paramObjs[6];
                if (paramObjs.Count >= 8 && paramObjs[7] != null &&
                    paramObjs[7] is Dictionary<string, object>)
                    m_msgOptions = (Dictionary<string, object>)paramObjs[7];
                if (paramObjs.Count >= 9)
                    m_pdfOptions = (Dictionary<string, object>)paramObjs[8];
            }
            else if (data is Params)
            {
                // Params carries the same values by name, but no classification level.
                Params p = data as Params;

                m_fileManToken = p.UploadToken;
                m_extType = p.ExtensionType;
                m_path = p.UploadedFilePath;
                m_metadataChanges = p.MetadataChanges;
                m_genSearchText = p.GenSearchText;
                m_sessionCountObject = p.SessionCountObject;
                m_msgOptions = p.MsgOptions;
                m_pdfOptions = p.PdfOptions;
                m_checkInDocID = p.CheckInDocID;
            }
            else if (data is ImportTask)
            {
                // ImportTask is the only form that also supplies a classification level.
                ImportTask task = data as ImportTask;
                m_fileManToken = task.FileToken;
                m_extType = task.ExtensionType;
                m_path = task.UploadedFilePath;
                m_metadataChanges = task.MetadataChanges;
                m_genSearchText = task.GenerateText;
                m_msgOptions = task.MsgOptions;
                m_pdfOptions = task.PdfOptions;
                m_checkInDocID = task.CheckInDocID;
                m_sessionCountObject = task.SessionCountObject;
                m_classificationLevel = task.ClassificationLevel;
            }
        }

        private void FinishImport()
        {
            // Classification is applied only when the connection has the electronic-document
            // management privilege and a level of 0 or more was supplied.
            LFDatabase doc = ((ILFDocument)newDoc).Database;
            bool hasEdocMngmntPriv = false;
            if (doc != null)
            {
                hasEdocMngmntPriv = ((ILFConnection)((ILFDatabase)doc).CurrentConnection).get_HasPrivilege(Privilege.LFPRIVILEGE_EDOC_MANAGEMENT);
            }
            if (hasEdocMngmntPriv && m_classificationLevel >= 0)
            {
                ((ILFDocument)newDoc).ClassificationLevel = m_classificationLevel;
            }

            // New-version path: the document is saved with the version comment before being
            // checked in, and labels are applied to the newest version afterwards.
            if (IsNewVersion)
            {
                // This is being imported as a new version
                string oldComment = ((ILFDocument)newDoc).Comment;
                ((ILFDocument)newDoc).Comment = VersionComment;
                ((ILFDocument)newDoc).Update();
                LFVersionControlInfo versionInfo = (LFVersionControlInfo)((ILFDocument)newDoc).VersionControlInfo;
                // Pages numbered after the last imported total are visited; with total 3 and
                // ImageCount 5, pages 4 and 5 are checked. Each one whose image is not empty is
                // marked, and all marked pages are deleted together.
                if (m_didImportImagePages)
                {
                    LFDocumentPageStats pStats = ((ILFDocument)newDoc).PageStats;
                    if (pStats.ImageCount > m_totalImagePagesImported)
                    {
                        LFDocumentPages pages = ((ILFDocument)newDoc).Pages;
                        for (int i = m_totalImagePagesImported + 1; i <= pStats.ImageCount; i++)
                        {
                            LFPage page = (LFPage)pages[i];
                            if (!((ILFImage)page.Image).IsEmpty)
                                pages.MarkPage(page);
                        }
                        pages.DeleteMarkedPages();
                    }
                }

                ((ILFDocument)newDoc).Dispose();

                // CheckIn runs on version info obtained before the document was disposed.
                versionInfo.CheckIn(0);

                LFVersionHistory verHist = versionInfo.VersionHistory;
                // The newest version is the one whose number equals the history count; for
                // example, a fifth check-in is version 5.
                LFDocumentVersion latestVersion = verHist.get_VersionByNumber(verHist.Count);
                VersionDetailsUpdater updater = new VersionDetailsUpdater(latestVersion);
                updater.Update(this.VersionLabels, null, true);
            }
            else
            {
                ((ILFDocument)newDoc).UnlockObject();  // Unlock after the update
                ((ILFDocument)newDoc).Update();
                ((ILFDocument)newDoc).Dispose();
            }

            // Both paths end here: the upload entry is released, progress is set to 100, and the
            // entry id and COMPLETE state become visible to pollers.
            UploadManager uploadInstance = UploadManager.Instance;
            uploadInstance.removeCurEntry(m_fileManToken);
            m_percentComplete = 100;
            m_importedEntryId = ((ILFDocument)newDoc).ID;
            m_currentImportState = Import_State.COMPLETE;
        }

        /// <summary>
        /// Rewrites a message file before its own import, splitting attachments out as configured
        /// and optionally creating a distribution-list document. The rewritten copy then replaces
        /// the original file.
        /// </summary>
        private void ProcessOutlookMsg(IDocumentImporter docImport, string filePath,
            Dictionary<string, object> msgOptions, MetadataChanges mc, SessionCountObj sco)
        {
            string newFilePath;
            using (OutlookStorage.Message msg = new OutlookStorage.Message(filePath))
            {
                // Attachment processing runs with the parsed message still open; it returns either
                // the original path or a new temporary file.
                newFilePath = ProcessOutlookMsgAttachments(docImport, filePath, msgOptions, msg, mc, sco);
                try
                {
                    ProcessOutlookMsgDistList(docImport, msgOptions, msg);
                }
                catch (Exception ex)
                {
                    // A distribution-list failure records a failed state and error text but does
                    // not stop the import, so FinishImport later sets COMPLETE while the error
                    // text stays in ErrorMessage.
                    failImport(StringTable.GetString("ERR_DIST_LIST") + " (" + ex.Message + ")");
                }
            }

            // msg attachment extraction turned out to be disguised renaming. Instead of producing a modified message file
            // in a different temp folder (so that we can then put that name in fileManMap) we replace the file that we think
            // we have with a modified copy, which will be the correct modified copy (hands modified message file off to 
            // FileManHandler)
            // The one point where we don't do that is if newFilePath ends up being the same, which might just happen.
            if (!string.IsNullOrEmpty(newFilePath) && !string.Equals(newFilePath, filePath))
            {
                // The original is deleted before the move, so the rewritten copy can take its
                // exact name.
                File.Delete(filePath);
                File.Move(newFilePath, filePath);
            }
        }

        /// <summary>
        /// Acts on the attachment options: it extracts the chosen attachments to files, writes a
        /// copy of the message without the removed ones, then imports or uploads the extracted
        /// files. It returns the path the caller should use as the message file.
        /// </summary>
        private string ProcessOutlookMsgAttachments(IDocumentImporter docImport, string filePath,
            Dictionary<string, object> msgOptions, OutlookStorage.Message msg, MetadataChanges mc,
            SessionCountObj sco)
        {
            string newFilePath = filePath;
            // The options must contain "attachOpts", and when it is non-empty and the message has
            // attachments, the keys LeaveInMessage, Extract, ApplySettings and Link must all be
            // present for the casts to succeed.
            Dictionary<string, object> attachOpts = (Dictionary<string, object>)msgOptions["attachOpts"];
            if (msg.Attachments.Count > 0 && attachOpts.Count > 0)
            {
                IList leaveInMessage = (IList)attachOpts["LeaveInMessage"];
                IList extractAttachment = (IList)attachOpts["Extract"];
                bool applySettings = (bool)attachOpts["ApplySettings"];
                Dictionary<string, object> linkOpts = (Dictionary<string, object>)attachOpts["Link"];
                bool doLink = linkOpts.ContainsKey("enabled") && (bool)linkOpts["enabled"];
                // Extract Non-Leaving-in-place Attachments
                string[] extractAttachmentPaths = ExtractAttachmentAndSave(msg, extractAttachment, applySettings, linkOpts, filePath);

                // Remove leave-in-place attachments
                newFilePath = RemoveAttachmentsAndSave(msg, leaveInMessage, filePath);

                // With ApplySettings the extracted files become documents right away, linked and
                // given metadata, then unlocked and saved. Without it they are only uploaded, and
                // their tokens are exposed through MsgAttachmentTokens.
                if (applySettings)
                {
                    // Import extracted attachments and cleanup
                    ILFDocument[] docs = ImportExtractedAttachments(extractAttachmentPaths, docImport, sco);

                    ApplySettingsToImportedAttachments(docs, applySettings, linkOpts, docImport, mc, sco);

                    foreach (ILFDocument extDoc in docs)
                    {
                        extDoc.UnlockObject();  // Unlock after the update
                        extDoc.Update();
                    }
                }
                else
                {
                    // Upload extracted attachments
                    MsgAttachmentTokens = GetAttachListAndUpload(extractAttachmentPaths, sco);

                    if (doLink)
                    {
                        // Each attachment token maps to the same link data, which holds the
                        // message document id and link options, so later imports of those tokens
                        // can each link back to the message.
                        Dictionary<string, MsgLinkData> appliedLinks = new Dictionary<string, MsgLinkData>();

                        // store links in session state
                        ILFDocument importedDoc = docImport.Document as ILFDocument;
                        HttpSessionState session = sco.GetSession();
                        if (session != null && importedDoc != null)
                        {
                            // The map is stored in the session before it is filled; entries added
                            // in the loop below are visible through the same reference.
                            session["appliedLinks"] = appliedLinks;

                            MsgLinkData linkData = new MsgLinkData(importedDoc.ID, linkOpts);
                            foreach (MsgAttachEntry msgEntry in this.MsgAttachmentTokens)
                            {
                                appliedLinks[msgEntry.ImportToken] = linkData;
                            }
                        }
                    }
                }
            }
            return newFilePath;
        }

        /// <summary>
        /// Links the message document to every extracted document, then applies the metadata
        /// changes to all of them in one batch. Metadata errors are rethrown with the formatted
        /// metadata-failed message.
        /// </summary>
        private static void ApplySettingsToImportedAttachments(ILFDocument[] docs, bool applySettings, Dictionary<string, object> linkOpts, IDocumentImporter docImport, MetadataChanges mc, SessionCountObj sco)
        {
            ILFDocument importedDoc = docImport.Document as ILFDocument;
            LFDatabase db = (docImport.Document as ILFDocument).Database;

            // Link Extracted Attachments
            foreach (ILFDocument extDoc in docs)
            {
                // Each link is made with the message as importedDoc and the attachment as extDoc;
                // linkOpts decides whether any link is made and in which direction.
                SetExtEntryLink(linkOpts, importedDoc, extDoc);
            }

            // Apply template and template field changes
            if (applySettings && mc != null)
            {
                // Each attachment document is gathered as a template holder, so a single
                // MetadataWrapper updates them all.
                List<ILFHasTemplate> templatedEntries = new List<ILFHasTemplate>();
                foreach (ILFDocument extDoc in docs)
                {
                    templatedEntries.Add((object)extDoc as ILFHasTemplate);
                }

                MetadataWrapper metaWrapper = new MetadataWrapper(templatedEntries.ToArray());
                try
                {
                    metaWrapper.UpdateMetadata(mc, sco);
                }
                catch (Exception e)
                {
                    String msg = string.Format(StringTable.GetString("IMPORT_METADATA_FAILED_FORMATTER"), e.Message);
                    throw new System.Exception(msg);
                }
            }
        }
        // Given a list of document paths, upload files and return list of upload tokens
        private static MsgAttachEntry[] GetAttachListAndUpload(string[] attachmentPaths, SessionCountObj sco)
        {
            // Uploads each extracted file through UploadManager under the current session id and
            // returns one entry per file. For "notes.txt" the entry's title is "notes" and its
            // extension is ".txt".
            List<MsgAttachEntry> attachList = new List<MsgAttachEntry>();

            //  Upload attachments and supply token to OM via Request.Form for usage when document is actually created
            foreach (string attachPath in attachmentPaths)
            {
                UploadManager mgr = UploadManager.Instance;
                // This method contains locks for shared resources such as upload file path, uploaded file list
                // so it will not conflict with simultaneous imports across different threads
                string token = mgr.put(attachPath, Path.GetFileName(attachPath), sco.GetSession().SessionID, false,
                    Path.GetExtension(attachPath));

                string title = Path.GetFileNameWithoutExtension(attachPath);
                string extension = Path.GetExtension(attachPath);
                attachList.Add(new MsgAttachEntry(title, token, extension));
            }

            return attachList.ToArray();
        }

        /// <summary>
        /// Imports each extracted file as a new electronic document in the message document's
        /// folder and volume, deleting each temporary file once imported. The returned array
        /// follows the order of the paths.
        /// </summary>
        private static ILFDocument[] ImportExtractedAttachments(string[] attachmentPaths, IDocumentImporter docImport, SessionCountObj sco)
        {
            List<ILFDocument> importedDocs = new List<ILFDocument>();
            ILFDocument doc = (ILFDocument)docImport.Document;
            LFFolder parentFolder = doc.ParentFolder;
            LFVolume volume = doc.Volume;
            LFDatabase db = doc.Database;
            WebAccessSession waSess = (WebAccessSession)sco.GetSession()["WebAccessSession"];
            UserSettings.UserSettings userSettings = waSess.ConnectionManager.GetUserSettings(db);
            // Auto-naming applies only when the setting is exactly "Yes", and a non-empty name
            // mask must also be present.
            bool autoname = string.Equals(userSettings["[SETTINGS]AutonameEmails"], "Yes");

            // A volume with a source logical volume is replaced by that source before documents
            // are created on it.
            if (volume.SourceLogicalVolume != null)
                volume = volume.SourceLogicalVolume;

            // Import the attachments we kept out of the original msg as separate documents
            foreach (string extFilePath in attachmentPaths)
            {
                DocumentImporter extDocImport = new DocumentImporterClass();
                LFDocument extDoc = new LFDocumentClass();
                string fileName = Path.GetFileNameWithoutExtension(extFilePath);
                try
                {
                    // Any naming error is ignored and the document keeps the file's base name, so
                    // "invoice.pdf" becomes "invoice".
                    if (autoname)
                    {
                        string nameMask = userSettings["[SETTINGS]AutonameDefDocName"];
                        if (!string.IsNullOrEmpty(nameMask))
                        {
                            TokenReplacer tokRep = new TokenReplacer(db, waSess);
                            fileName = tokRep.ReplaceTokens(nameMask);
                            tokRep.UpdateCount();
                        }
                    }
                }
                catch (Exception)
                {
                }
                // Each attachment gets its own importer and document; the document is created
                // before the importer is pointed at it.
                extDoc.Create(fileName, parentFolder, volume, true);
                extDocImport.Document = extDoc;
                extDocImport.ImportElectronicFile(extFilePath);

                importedDocs.Add(extDoc);

                // Delete the file
                try
                {
                    // Temporary-file deletion errors are ignored, because the document already
                    // holds the content.
                    if (File.Exists(extFilePath))
                        File.Delete(extFilePath);
                }
                catch (Exception)
                {

                }
            }
            return importedDocs.ToArray();
        }

        // Extract attachment is an array of bools
        // Returns a list of file paths to extracted attachments
        private static string[] ExtractAttachmentAndSave(Message msg, IList extractAttachment, bool applySettings, Dictionary<string, object> linkOpts, string filePath)
        {
            // Saves every attachment whose Extract flag is true next to the message file, using a
            // sanitized, unique name, and returns the saved paths in attachment order.
            List<string> filePathList = new List<string>();

            // Copy out ICollection to array for indexing
            bool[] doExtract = new bool[extractAttachment.Count];
            // Becomes true if any flag is set; when none is, the attachment loop is skipped and an
            // empty array is returned.
            bool extract = false;
            for (int i = 0; i < doExtract.Length; i++)
            {
                bool e = (bool)extractAttachment[i];
                doExtract[i] = e;
                if (e) extract = true;
            }
            if (extract)
            {
                for (int i = 0; i < msg.AllAttachments.Count; i++)
                {
                    // Flags are matched to AllAttachments by position, so flag i selects
                    // attachment i.
                    if (doExtract[i])
                    {
                        IGenericAttachment attachment = msg.AllAttachments[i];
                        // Sanitizing the attachment name keeps it from adding directories or
                        // invalid characters to the path.
                        string zeFilePath = GetUniqueFilePath(Path.Combine(Path.GetDirectoryName(filePath), SanitizeFileName(attachment.Filename)));
                        attachment.Save(zeFilePath);

                        filePathList.Add(zeFilePath);
                    }
                }
            }

            return filePathList.ToArray();
        }

        /// <summary>
        /// Returns the sanitized path unchanged if nothing exists there; otherwise it appends an
        /// increasing number. With "report.pdf" and "report (2).pdf" both taken, the result is
        /// "report (3).pdf".
        /// </summary>
        private static string GetUniqueFilePath(string filePath)
        {
            string newFilePath = SanitizeFilePath(filePath);

            if (File.Exists(newFilePath))
            {
                string folder = Path.GetDirectoryName(newFilePath);
                string zeFileName = Path.GetFileNameWithoutExtension(newFilePath);
                string zeExtension = Path.GetExtension(newFilePath);

                // Numbering starts at 2, so the first copy reads as the second file of that name.
                int newFileNumber = 2;
                while (File.Exists(newFilePath))
                {
                    string newFileName = string.Format("{0} ({1}){2}", zeFileName, newFileNumber, zeExtension);
                    newFilePath = Path.Combine(folder, newFileName);
                    ++newFileNumber;
                }
            }

            return newFilePath;
        }

        /// <summary>
        /// Cleans the directory and file name parts separately, because each has its own set of
        /// invalid characters.
        /// </summary>
        private static string SanitizeFilePath(string filePath)
        {
            // remove invalid path characters
            string folderPath = Path.GetDirectoryName(filePath);
            // The invalid characters are regex-escaped so they can sit inside a character class.
            string escapedInvalidPathChars = Regex.Escape(new string(Path.GetInvalidPathChars()));
            string invalidPathPattern = string.Format("[{0}]", escapedInvalidPathChars);
            folderPath = Regex.Replace(folderPath, invalidPathPattern, "_");

            // remove invalid file name characters
            string fileName = SanitizeFileName(Path.GetFileName(filePath));

            return Path.Combine(folderPath, fileName);
        }

        /// <summary>
        /// Replaces every character that is invalid in a file name, including directory separators,
        /// with "_"; for example, "a/b.txt" becomes "a_b.txt".
        /// </summary>
        private static string SanitizeFileName(string fileName)
        {
            // replace invalid file name characters, including directory separators
            string escapedInvalidFileNameChars = Regex.Escape(new string(Path.GetInvalidFileNameChars()));
            // One character class matches any single invalid character, and each match is replaced
            // independently.
            string invalidFileNamePattern = string.Format("[{0}]", escapedInvalidFileNameChars);
            return Regex.Replace(fileName, invalidFileNamePattern, "_");
        }

        // Remove attachments from a message based on leaveInMessage Array
        // Saves to temp file
        // returns file path of new temp file
        private static string RemoveAttachmentsAndSave(Message msg, IList leaveInMessage, string filePath)
        {
            // Copy out ICollection to array for indexing
            bool[] hideAttachments = new bool[leaveInMessage.Count];
            // A new file is written only when at least one attachment is not flagged to stay in
            // the message; if all flags are true, the original path is returned as is.
            bool hideAttach = false;
            for (int i = 0; i < hideAttachments.Length; i++)
            {
                bool h = (bool)leaveInMessage[i];
                hideAttachments[i] = h;
                if (!h) hideAttach = true;
            }

            // For example, a random name such as "k3x9ab2.qzr" becomes "k3x9ab2.msg" when the
            // original ends in ".msg", placed in the original file's folder.
            if (hideAttach)
            {
                // Save to a file path that includes both the result of using Path.GetRandomFilename, which 
                // guarantees unique names, but adds an unhelpful extension (changing this to use Path.GetTempFileName
                // would only add more issues), and the extension of the original file path, which is useful.
                string newPath = Path.Combine(Path.GetDirectoryName(filePath), Path.ChangeExtension(Path.GetRandomFileName(), Path.GetExtension(filePath)));
                // OpenOrCreate is used on a freshly generated name; the stream is flushed and
                // closed before the path is handed back.
                FileStream fs = File.Open(newPath, FileMode.OpenOrCreate);
                msg.Save(fs, hideAttach, hideAttachments);
                fs.Flush();
                fs.Close();

                // Callers compare this returned path with the original to decide whether to
                // replace the file.
                filePath = newPath;
            }

            return filePath;
        }

        /// <summary>
        /// Creates a document, next to the message document, whose single text page holds the
        /// message's distribution list, then links it as configured. It returns without doing
        /// anything unless "distListOpts" is present and its "enabled" entry is true.
        /// </summary>
        private static void ProcessOutlookMsgDistList(IDocumentImporter docImport, Dictionary<string, object> msgOptions, OutlookStorage.Message msg)
        {
            bool addDistListOpt = msgOptions != null
                && msgOptions.ContainsKey("distListOpts");
            if (!addDistListOpt)
            {
                return;
            }
            Dictionary<string, object> distListOpts = (Dictionary<string, object>)msgOptions["distListOpts"];
            bool include = distListOpts.ContainsKey("enabled") && (bool)distListOpts["enabled"];
            if (!include)
            {
                return;
            }

            // The new document gets no metadata; only its name, folder and volume come from the
            // message document.
            ILFDocument importedDoc = (ILFDocument)docImport.Document;

            // create new doc beside msg doc w/o metadata
            ILFDocument distListDoc = new LFDocumentClass();
            // The name comes from the localized formatter applied to the message document's name.
            string newName = string.Format(StringTable.GetString("DISTRIBUTION_LIST_NAME_FORMATTER"), importedDoc.Name);
            LFVolume volume = importedDoc.Volume;
            if (volume.SourceLogicalVolume != null)
            {
                volume = volume.SourceLogicalVolume;
            }
            distListDoc.Create(newName, importedDoc.ParentFolder, volume, true);

            // insert txt of disp list into text page
            ILFDocumentPages pages = distListDoc.Pages;

            // One new page is created to hold the distribution list text.
            ILFPage page = pages.CreateNewPage(1);
            ILFText pageText = page.Text;
            try
            {
                // The text, page, page set and document are each updated in turn, so the text is
                // saved before the link is made.
                pageText.Text = msg.GetDistributionList();
                pageText.Update();
                page.Update();
                pages.Update();
                distListDoc.Update();

                // "distListOpts" must carry a "Link" dictionary, which SetExtEntryLink reads.
                Dictionary<string, object> distListLinkOpts = (Dictionary<string, object>)distListOpts["Link"];
                SetExtEntryLink(distListLinkOpts, importedDoc, distListDoc);
            }
            catch
            {
                // On any failure the half-built document is deleted, with delete errors ignored,
                // and the original exception is rethrown to the caller.
                try { distListDoc.Delete(); }
                catch { };
                throw;
            }
            finally
            {
                // Dispose runs on both the success and the failure path.
                distListDoc.Dispose();
            }

        }

        /// <summary>
        /// Creates one entry link only when "enabled" is true and "LinkID" parses as an integer; a
        /// value of "abc" makes no link. The link type is looked up by that id in importedDoc's
        /// database.
        /// </summary>
        private static void SetExtEntryLink(Dictionary<string, object> linkOpts, ILFDocument importedDoc, ILFDocument extDoc)
        {
            if (linkOpts.ContainsKey("enabled") && (bool)linkOpts["enabled"])
            {
                int linkID = -1;
                if (int.TryParse(linkOpts["LinkID"].ToString(), out linkID))
                {
                    ILFDatabase db = importedDoc.Database;
                    ILFEntryLink entryLink = new LFEntryLinkClass();
                    LFLinkType linkType = db.GetLinkTypeByID(linkID);
                    // With IsDistListSrc true, extDoc becomes the link source and importedDoc the
                    // target; with false, the roles swap.
                    bool isDistListSrc = (bool)linkOpts["IsDistListSrc"];
                    entryLink.Create(isDistListSrc ? extDoc : importedDoc, !isDistListSrc ? extDoc : importedDoc, linkType);
                    entryLink.Update();
                }
            }
        }

        /// <summary>
        /// Records a failure: it sets the state to FAILED, resets progress to 0 and stores the
        /// message. It also sets NeedPassword when the message matches one of the password strings
        /// exactly.
        /// </summary>
        public void failImport(string message)
        {
            this.m_needPassword = (string.Equals(message, "Password needed")
                // Mysterious uncovered PCSPDF error code coming out of pdfImporter.DoImport
                || string.Equals(message, "Invalid password")
                // Mysterious uncovered H2XL error code
                || string.Equals(message, "Bad user password"));
            // Callers check NeedPassword right after this call to decide whether the new document
            // should be kept.
            m_percentComplete = 0;
            m_currentImportState = Import_State.FAILED;
            m_errorMessage = message;
        }

        /// <summary>
        /// Sets CANCELED and 0 percent. Only a PDF import holds a manager handle, so only that kind
        /// of import gets a cancel call.
        /// </summary>
        public void cancelImport()
        {
            m_percentComplete = 0;
            m_currentImportState = Import_State.CANCELED;
            if (m_pdfImportID != null)
            {
                PdfImporterManager.Instance.Cancel(m_pdfImportID.Value);
            }
        }

        /// <summary>
        /// This method iterates over the document links on the given doc and copies them to newDoc.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="newDoc"></param>
        private static void copyDocumentLinks(LFDocument doc, LFDocument newDoc)
        {
            // Recreates each link of the old document on the new one, with the new document placed
            // on whichever side held the old document, compared by id.
            LFDatabase db = ((ILFDocument)doc).Database;
            ILFCollection docLinks = ((ILFDocument)doc).FindLinks();
            foreach (LFEntryLink currLink in docLinks)
            {
                LFEntryLink newLink = new LFEntryLinkClass();
                LFLinkType linkType = db.GetLinkTypeByID(((ILFLinkType)currLink.LinkType).ID);
                // The source side is checked first, so a link whose source and target are both the
                // old document is recreated with the new document as source.
                if (((ILFDocument)(currLink.Source as LFDocument)).ID == ((ILFDocument)doc).ID)
                {
                    newLink.Create(newDoc, currLink.Target, linkType);
                }
                else if (((ILFDocument)(currLink.Target as LFDocument)).ID == ((ILFDocument)doc).ID)
                {
                    newLink.Create(currLink.Source, newDoc, linkType);
                }
                newLink.Update();
            }
        }

        /// <summary>
        /// Replaces the destination's template, fields and tags with copies of the source's,
        /// resolving the template and tags by name or id in the destination database. It returns
        /// true once every step has run.
        /// </summary>
        private static bool transferDocMetadata(LFDocument srcDoc, LFDocument destDoc)
        {
            LFDatabase destDb = ((ILFDocument)destDoc).Database;
            ILFFieldData srcFieldData = ((ILFDocument)srcDoc).FieldData;
            LFTagData srcTagData = ((ILFDocument)srcDoc).TagData;

            ILFFieldData destFieldData = ((ILFDocument)destDoc).FieldData;
            LFTagData destTagData = ((ILFDocument)destDoc).TagData;

            // Remove supplemental fields and template 
            LFTemplate template = ((ILFDocument)srcDoc).Template;
            // The template is cleared before supplemental fields are removed, so the field loop
            // starts from a blank template.
            destFieldData.Template = null;
            // The first supplemental field is removed repeatedly, and field data is re-read each
            // pass, until the count reaches 0.
            while (destFieldData.SupplementalFieldCount > 0)
            {
                LFTemplateField field = destFieldData.get_SupplementalField(1);
                destFieldData.RemoveField(field.Name);
                destFieldData = ((ILFDocument)destDoc).FieldData;
            }
            destFieldData.Update();

            if (template != null)
            {
                // The template is looked up by name in the destination database, so a same-named
                // template must exist there.
                destFieldData.Template = destDb.GetTemplateByName(template.Name);

                for (int k = 1; k <= srcFieldData.FieldCount; k++)
                {
                    LFTemplateField field = srcFieldData.get_FieldObjectByIndex(k);
                    // Single-valued fields copy a single value; multi-valued fields copy their
                    // whole object array.
                    if (field.MultiValued == false)
                    {
                        object val = srcFieldData.get_Field(field.Name);
                        destFieldData.set_Field(field.Name, val);
                    }
                    else
                    {
                        object[] val = (object[])srcFieldData.get_Field(field.Name);
                        destFieldData.set_Field(field.Name, val);
                    }
                }
                destFieldData.Update();
            }


            // Remove all tags on destDoc
            for (int k = destTagData.Count; k >= 1; k--)
            {
                // Tags are removed from the highest index down, so each removal leaves the lower
                // indexes unchanged.
                LFTag remTag = destDb.GetTagByID(((ILFTag)destTagData[k]).ID);
                destTagData.RemoveTag(remTag);
            }
            destTagData.Update();

            // Tag data is re-read after the removal update, before source tags are added.
            destTagData = ((ILFDocument)destDoc).TagData;
            for (int k = 1; k <= srcTagData.Count; k++)
            {
                // Each source tag is resolved by id in the destination database and added together
                // with its notes.
                LFTag tag = destDb.GetTagByID(((ILFTag)srcTagData[k]).ID);
                string notes = srcTagData.get_Notes(tag);
                destTagData.AddTag(tag, notes);
            }
            destTagData.Update();
            return true;
        }

        /// <summary>
        /// If a metadata cache file exists for the old document, its cached state is applied to the
        /// new document; otherwise the old document's live metadata is copied.
        /// </summary>
        private static void copyDocumentFieldsTags(LFDocument doc, LFDocument newDoc)
        {
            // update doc and newDoc with cached data if it exists and if is outdated
            string cacheFilePath = MetadataSerializer.GetCacheFilePath(doc);
            if (cacheFilePath != null && File.Exists(cacheFilePath))
            {
                updateMetadataFromCache(doc, newDoc);
            }
            else
            {
                transferDocMetadata(doc, newDoc);
            }
        }

        /// <summary>
        /// Loads the cached metadata XML, applies it to newDoc (or to doc when newDoc is null),
        /// then deletes the cache file.
        /// </summary>
        private static void updateMetadataFromCache(LFDocument doc, LFDocument newDoc)
        {
            try
            {
                string cacheFilePath = MetadataSerializer.GetCacheFilePath(doc);
                if (File.Exists(cacheFilePath))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    try
                    {
                        xmlDoc.Load(cacheFilePath);
                        // If loading or applying fails, the error is swallowed and the cache file
                        // is kept, because the delete comes after both steps.
                        MetadataSerializer.Deserialize(xmlDoc, newDoc == null ? doc : newDoc);
                        File.Delete(cacheFilePath);
                    }
                    catch (Exception)
                    {
                        // if the file could not be opened or corrupted,
                        // pass it down as if nothing happened
                    }
                }
            }
            catch (Exception err)
            {
                // Errors outside the inner load, such as a failure to get the cache path, are
                // converted through ErrorHandler.Standardize.
                throw ErrorHandler.Standardize(err);
            }
        }

        /// <summary>
        /// Continues a PDF import that stopped for a password. It needs m_pdfImportID from an
        /// earlier startImport and finishes through FinishImport on success.
        /// </summary>
        public void ResumePdfImport(object data)
        {
            try
            {
                m_needPassword = false;
                m_currentImportState = Import_State.IN_PROGRESS;
                // A non-string argument gives a null password.
                string passWord = data as string;
                PdfImporterManager.Instance.Restart(m_pdfImportID.Value, passWord);
                // FinishImport is reached only if Restart did not throw, and then sets COMPLETE.
                FinishImport();
            }
            catch (Exception e)
            {
                failImport(e.Message);
                Logger.LogException(e);
                // Failure handling matches startImport: the document is kept only when another
                // password is requested or it is a new version.
                if (!m_needPassword && !IsNewVersion)
                {
                    // Exception occured during upload delete new document
                    try { ((ILFDocument)newDoc).Delete(); }
                    catch { }
                    try { ((ILFDocument)newDoc).Dispose(); }
                    catch { }
                }
            }
        }

        // This structure is used to put together multiple parameters into one object to be passed to 
        // a fileimportEntry
        public class Params
        {
            public string UploadToken { get; set; }
            public string UploadedFilePath { get; set; }
            public string ExtensionType { get; set; }
            public MetadataChanges MetadataChanges { get; set; }
            public bool GenSearchText { get; set; }
            public SessionCountObj SessionCountObject { get; set; }
            public Dictionary<string, object> MsgOptions { get; set; }
            public Dictionary<string, object> PdfOptions { get; set; }
            public int CheckInDocID { get; set; }

            /// <summary>
            /// Builds import parameters for an upload token. The type comes from the user's
            /// conversion list, message options are read only for message files, and the text flag
            /// comes from user settings; CheckInDocID and PdfOptions keep their defaults.
            /// </summary>
            public Params(LFDatabase lfdb, string uploadToken)
            {
                UploadToken = uploadToken;
                UploadManager uploadmgr = UploadManager.Instance;
                UploadedFilePath = uploadmgr.getFilePath(UploadToken);

                // A missing upload path stops construction with the localized missing-file message
                // rather than producing Params without a path.
                if (UploadedFilePath == null)
                {
                    //this path is no longer there.
                    throw new System.NullReferenceException(StringTable.GetString("THE_UPLOADED_FILE_IS_MISSING"));
                }

                WebAccessSession session = WebAccessSession.GetSessionObject();
                UserSettings.UserSettings userSettings = session.ConnectionManager.GetUserSettings(lfdb);

                string importExtToTypes = userSettings["[OPTIONS]ImportConversionList"];
                // The extension type depends on the uploaded path and on the user's import
                // conversion list setting.
                ExtensionType = FileImportType.getDocumentType(UploadedFilePath, importExtToTypes);

                MsgOptions = GetMsgOptionsFromSettings(UploadedFilePath, lfdb.Name, userSettings);

                GenSearchText = userSettings.ExtractEdocText;

                // Needs a current HTTP request, because the session is taken from
                // HttpContext.Current.
                SessionCountObj sucessionCountObject = new SessionCountObj(System.Web.HttpContext.Current.Session);
                SessionCountObject = sucessionCountObject;
            }

            #region Outlook MSG PROCESSING

            /// <summary>
            /// Returns null unless the path ends in ".msg" (in any case) and the message parses.
            /// The dictionary it returns always holds isValid, attachOpts and distListOpts.
            /// </summary>
            public static Dictionary<string,object> GetMsgOptionsFromSettings(string msgPath, string curRepoName, UserSettings.UserSettings userSettings)
            {
                Dictionary<string, object> msgOptions = null;

                List<string> validateList = new List<string>();

                // For non-message files null is returned, so startImport skips message processing.
                if (string.Equals(Path.GetExtension(msgPath), ".msg", StringComparison.InvariantCultureIgnoreCase))
                {
                    try
                    {
                        OutlookStorage.Message msg = new OutlookStorage.Message(msgPath);
                        if (msg != null)
                        {
                            // Do something with this to make sure the getter doesnt error
                            string from = msg.From;

                            // Reading From first forces the message to parse, so a broken file
                            // throws here before any options are built.
                            msgOptions = new Dictionary<string, object>();
                            msgOptions["isValid"] = true;
                            msgOptions["attachOpts"] = GetAttachOpts(userSettings, msg);
                            msgOptions["distListOpts"] = GetDistListOpts(userSettings, msg);
                            msg.Dispose();
                        }
                    }
                    catch (Exception)
                    {
                        // A message that cannot be parsed yields null and is imported as an
                        // ordinary file.
                        msgOptions = null;
                    }
                }

                return msgOptions;
            }

            /// <summary>
            /// Builds attachment options from the flag setting. Every attachment gets the same
            /// leave-in-message and extract values, and linking is disabled.
            /// </summary>
            private static Dictionary<string, object> GetAttachOpts(UserSettings.UserSettings userSettings, Message msg)
            {
                Dictionary<string, object> result = new Dictionary<string, object>();

                // Parse options
                int opts = 0;
                // A missing or non-numeric setting leaves opts at 0, so every flag is false.
                int.TryParse(userSettings["[SETTINGS]MsgImp_OptionFlags"], out opts);
                // Bit tests on the parsed value: 16 sets applyLeaveInPlace, 32 applyExtract and
                // 256 applySettings. For 48 (16 + 32), the first two are true and applySettings is
                // false.
                bool applyLeaveInPlace = (opts & 16) == 16;
                bool applyExtract = (opts & 32) == 32;
                bool applySettings = (opts & 256) == 256;

                Dictionary<string, object> linkOpts = new Dictionary<string, object>();
                linkOpts["enabled"] = (bool)false;

                // UI implementation not exactly as described
                // in the current design, m_leaveInMessage and m_extractAttachment 
                // only passed in through Javascript callback function
                object[] leaveInMessage = new object[msg.AllAttachments.Count];
                // The arrays are sized from AllAttachments, which ExtractAttachmentAndSave also
                // indexes.
                for (int i = 0; i < leaveInMessage.Length; i++)
                    leaveInMessage[i] = (object)applyLeaveInPlace;

                object[] extractAttachment = new object[msg.AllAttachments.Count];
                for (int i = 0; i < extractAttachment.Length; i++)
                    extractAttachment[i] = (object)applyExtract;

                // Options built here never enable linking, so SetExtEntryLink acts only on option
                // dictionaries whose "enabled" is true.
                result["ApplySettings"] = (object)applySettings;
                result["Link"] = (object)linkOpts;
                result["LeaveInMessage"] = (object)leaveInMessage;
                result["Extract"] = (object)extractAttachment;

                return result;
            }

            /// <summary>
            /// Enables the distribution-list document when bit 512 is set in the flag setting, so a
            /// value of 512 gives enabled true and 0 gives false.
            /// </summary>
            private static Dictionary<string, object> GetDistListOpts(UserSettings.UserSettings userSettings, Message msg)
            {
                Dictionary<string, object> result = new Dictionary<string, object>();

                // If specified, write distribution list to a textpage of a new document, linking to the parent
                int opts = 0;
                int.TryParse(userSettings["[SETTINGS]MsgImp_OptionFlags"], out opts);
                bool includeDistList = (opts & 512) == 512;

                Dictionary<string, object> linkOpts = new Dictionary<string, object>();
                // The link entry stays disabled, so a distribution-list document built from these
                // options is created without a link.
                linkOpts["enabled"] = (bool)false;

                result["Link"] = (object)linkOpts;
                result["enabled"] = (bool)includeDistList;

                return result;
            }

            #endregion

        }
    }
}
