/*
 * Keeps a process-wide registry of background import jobs keyed by short random tokens, plus a
 * side map of arbitrary per-token briefcase objects. Start methods create an import entry,
 * register it under a fresh token and run it on a new thread carrying the caller's culture, then
 * return the token. The client polls GetCompletionStatus with that token, and a finished or failed
 * job is dropped from the registry there. Resume, cancel and fail calls look the entry up by the
 * same token. Outlook .msg files can also be turned into template field changes driven by per-user
 * mapping settings.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;

using LFSO91Lib;
using DocumentProcessor91;

using System.Threading;
using System.Web;
using System.Web.SessionState;

using Obnevio.WebAccess.Common.Util;

using ICSharpCode.SharpZipLib.Zip;

using Obnevio.WebAccess.Resources;
using System.Web.Configuration;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Common
{
    public partial class ImportServiceManager
    {//singleton
        /// <summary>
        /// Both maps are static and shared by every request and import thread; each is accessed
        /// under a lock on itself.
        /// </summary>
        private static Dictionary<string, IImportServiceEntry> m_importMap = new Dictionary<string, IImportServiceEntry>();
        /// <summary>
        /// Holds arbitrary objects by token, separate from the import entries; a null value stored
        /// here reads back the same as a missing token.
        /// </summary>
        private static Dictionary<string, object> m_briefcaseDataMap = new Dictionary<string, object>();

        /// <summary>
        /// Eagerly created singleton; the constructor is private, so Instance is the only way to
        /// reach the shared maps through instance methods.
        /// </summary>
        private static readonly ImportServiceManager instance = new ImportServiceManager();
        private void initImportServiceMan()
        {
        }

        private ImportServiceManager()
        {
            initImportServiceMan();
        }

        public static ImportServiceManager Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Returns null both for an unknown token and for a token whose stored value is null.
        /// </summary>
        public object getBriefcaseItem(string token)
        {
            lock (m_briefcaseDataMap)
            if (m_briefcaseDataMap.ContainsKey(token))
                return m_briefcaseDataMap[token];
            else
                return null;
        }

        /// <summary>
        /// Indexer assignment adds a new token or silently replaces the previous value for an
        /// existing one.
        /// </summary>
        public void setBriefcaseItem(string token, object value)
        {
            lock (m_briefcaseDataMap)
                m_briefcaseDataMap[token] = value;
        }

        /// <summary>
        /// Returns false when the token was not present.
        /// </summary>
        public bool removeBriefcaseItem(string token)
        {
            lock (m_briefcaseDataMap)
                return m_briefcaseDataMap.Remove(token);
        }

        /// <summary>
        /// Returns the pending entry's template match list, or null when no import is registered
        /// under the token.
        /// </summary>
        public BriefcaseTemplateConfigureInfoList TemplateMatchRequested(string token)
        {
            lock (m_importMap)
            if (m_importMap.ContainsKey(token))
            {
                IImportServiceEntry entry = m_importMap[token];
                return entry.TemplateMatchList;
            }
            else
                return null;
        }

        /// <summary>
        /// Returns 0 when the token is not registered, so callers cannot tell a missing job from a
        /// process ID of 0.
        /// </summary>
        public int GetProcessID(string token)
        {
            int processID = 0;
            lock (m_importMap)
            if (m_importMap.ContainsKey(token))
            {
                processID = m_importMap[token].ProcessID;
                return processID;
            }
            else
                return processID;
        }

        /// <summary>
        /// Builds a status snapshot under the registry lock and also decides when an entry leaves
        /// the registry. A COMPLETE status is reported exactly once: the entry is removed, so the
        /// next poll with the same token reports UNKNOWN. FAILED and CANCELED entries are also
        /// removed, except a file entry still waiting for a password, which must stay so
        /// ResumePdfImport can find it.
        /// </summary>
        public ImportProgress GetCompletionStatus(string token)
        {
            ImportProgress report = new ImportProgress();
            lock (m_importMap)
            if (m_importMap.ContainsKey(token))
            {
                IImportServiceEntry entry = m_importMap[token];
                // File entries refresh their PDF progress before PercentComplete is read, so the
                // percentage reflects the latest page count.
                if (entry is FileImportServiceEntry)
                {
                    (entry as FileImportServiceEntry).UpdatePdfImportProgress();
                }
                report.completion = m_importMap[token].PercentComplete;
                report.importState = m_importMap[token].CurrentImportState;
                report.extractedText = m_importMap[token].ExtractedText;
                report.needPassword = m_importMap[token].NeedPassword;
                report.metadataError = m_importMap[token].MetadataError;
                report.alertMessage = m_importMap[token].AlertMessage;
                // Warning data is reset here and only filled in for COMPLETE, so in-progress and
                // failed reports always show no warning log.
                report.HasWarningLog = false;
                report.WarningCount = 0;
                switch (report.importState)
                {
                    case Import_State.IN_PROGRESS:
                        break;
                    case Import_State.COMPLETE:
                        // For document importers, the imported document's ID is reported alongside
                        // importedEntryId.
                        if (m_importMap[token].InternalObject is IDocumentImporter)
                        {
                            LFDocument entry1 = (LFDocument)(m_importMap[token].InternalObject as IDocumentImporter).Document;
                            report.fileImportEntryId = entry1.ID;
                        }
                        report.importedEntryId = m_importMap[token].importedEntryId;
                        if (m_importMap[token].MsgAttachmentTokens != null)
                        {
                            report.msgAttachments = m_importMap[token].MsgAttachmentTokens;
                        }
                        else
                        {
                            report.msgAttachments = null;
                        }
                        report.HasWarningLog = m_importMap[token].HasWarningLog;
                        report.WarningCount = m_importMap[token].WarningCount;
                        m_importMap.Remove(token);
                        break;
                    case Import_State.FAILED:
                    case Import_State.CANCELED:
                        // A failed or canceled job always reports 0% regardless of how far it got.
                        report.completion = 0;
                        report.errMessage = m_importMap[token].ErrorMessage;
                        FileImportServiceEntry fileEntry = m_importMap[token] as FileImportServiceEntry;
                        // Keeps the entry registered so the password prompt can be answered; the
                        // client keeps seeing this failure until it resumes.
                        if (fileEntry != null && fileEntry.NeedPassword)
                            break;
                        m_importMap.Remove(token);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // An unknown token, including one already removed by an earlier completed poll,
                // yields UNKNOWN at 0%.
                report.completion = 0;
                report.importState = Import_State.UNKNOWN;
            }
            return report;
        }

        /// <summary>
        /// Maps an Outlook message onto the template named in the user's
        /// "[SETTINGS]MsgImp_Template" setting and returns null when no template is configured.
        /// Each template field has its own "[SETTINGS]MsgImp_Field_&lt;name&gt;" setting holding a
        /// source code from 0 to 10, and every field produces at least one FieldChangeInfo. An
        /// unparsable or missing code leaves 0, so that field gets a change whose value stays
        /// unset.
        /// </summary>
        private MetadataChanges GetEmailMetadataChangeObj(string repository, OutlookStorage.Message msg)
        {
            WebAccessSession session = WebAccessSession.GetSessionObject();

            LFDatabase currentDatabase = session.ConnectionManager.GetRepositoryByName(repository);
            UserSettings.UserSettings userSettings = session.ConnectionManager.GetUserSettings(currentDatabase);
            string templateName = userSettings["[SETTINGS]MsgImp_Template"];
            if (string.IsNullOrEmpty(templateName))
            {
                return null;
            }

            MetadataChanges changeObj = new MetadataChanges();
            changeObj.tagChanges = new TagChangeInfo[0];
            changeObj.linkChanges = new LinkChangeInfo[0];
            changeObj.removeTemplate = false;
            changeObj.fieldChanges = null;
            List<FieldChangeInfo> fcis = new List<FieldChangeInfo>();

            LFTemplate tmpl = (LFTemplate) currentDatabase.GetTemplateByName(templateName);
            IConfiguration config = Configuration.GetConfiguration();
            // The mail web-service location and credentials come from the application
            // configuration and are handed to the message before any field values are read.
            msg.wsLocation = config.MailSettings.EWSUrl;
            msg.wsUser = config.MailSettings.EWSUser;
            msg.wsPass = config.MailSettings.EWSPassword;

            string val;
            if (string.Equals(userSettings["[SETTINGS]AllowEXAddress"], "true", StringComparison.InvariantCultureIgnoreCase))
                msg.AllowEXAddress = true;

            foreach (LFTemplateField tmplField in tmpl)
            {
                int recFieldType = 0;
                // int.TryParse sets recFieldType to 0 on failure, which falls into the "none"
                // case.
                int.TryParse(userSettings[string.Format("[SETTINGS]MsgImp_Field_{0}", tmplField.Name)], out recFieldType);

                object val1 = null;
                try
                {
                    switch (recFieldType)
                    {
                        case 0: // none
                            break;
                        case 1: // Sender name
                            val1 = msg.From;
                            break;
                        case 2: // Sender Address
                            val1 = msg.FromEmail;
                            break;
                        case 3:
                            // Collects display names of TO recipients only, joined with commas; CC
                            // and BCC come from their own message properties.
                            List<string> recList = new List<string>();
                            foreach (OutlookStorage.Recipient item in msg.Recipients)
                            {
                                if (item.Type == OutlookStorage.Recipient.RecipientType.MAPI_TO)
                                {
                                    recList.Add(item.DisplayName);
                                }
                            }
                            val1 = string.Join(",", recList.ToArray());
                            break;
                        case 4: //cc
                            val1 = msg.RecipientsCC;
                            break;
                        case 5: //bcc
                            val1 = msg.RecipientsBCC;
                            break;
                        case 6:
                            val = msg.ReceivedByEmail;
                            val1 = val;
                            break;
                        case 7: //subject
                            val1 = msg.Subject;
                            break;
                        case 8: //TimeSent
                            val1 = msg.TimeSent;
                            break;
                        case 9:
                            val1 = msg.TimeReceived;
                            break;
                        case 10:
                            // int.TryParse resets p to 0 when XPriority is missing or not a
                            // number, and 0 maps to NORMAL through the default branch.
                            int p = 3;
                            int.TryParse(msg.XPriority, out p);
                            val1 = this.getPriorityString(p);
                            break;
                    }
                }
                catch (Exception ex)
                {
                }

                // Recipient sources (TO, CC, BCC) on multi-valued fields are split into one value
                // per recipient. For example, "Ann; Bob,Cy" becomes "Ann", "Bob" and "Cy" at field
                // indexes 0, 1 and 2. Each name is trimmed and, for string fields, cut to the
                // field size.
                if (recFieldType == 3 || recFieldType == 4 || recFieldType == 5)
                {
                    if (tmplField.MultiValued)
                    {
                        string[] dstList = val1.ToString().Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries);
                        if (dstList != null)
                        {
                            for (int i = 0; i < dstList.Length; i++)
                            {
                                dstList[i] = dstList[i].Trim();
                                if (((Field_Type)tmplField.Type == Field_Type.FT_STRING) && ((tmplField.Size) < dstList[i].Length))
                                {
                                    dstList[i] = dstList[i].Substring(0, tmplField.Size);
                                }
                            }
                        }

                        for (int i = 0; i < dstList.Length; i++)
                        {
                            string item = dstList[i];
                            FieldChangeInfo fci = new FieldChangeInfo();
                            fci.fieldId = tmplField.ID;
                            fci.value = item;
                            fci.remove = false;
                            fci.removeAll = false;
                            fci.fieldIndex = i;
                            fcis.Add(fci);
                        }
                        // Skips the single-value handling below, because the per-recipient changes
                        // have already been added.
                        continue;
                    }
                }

                // Single values of string fields are truncated to the field size. For example, a
                // subject "Quarterly report" (16 chars) in a size-10 field becomes "Quarterly ".
                if (val1 != null && (Field_Type)tmplField.Type == Field_Type.FT_STRING && tmplField.Size < val1.ToString().Length)
                {
                    val1 = val1.ToString().Substring(0, tmplField.Size);
                }

                FieldChangeInfo fieldChange = new FieldChangeInfo();
                fieldChange.fieldId = tmplField.ID;
                if (val1 != null)
                {
                    fieldChange.value = val1.ToString();
                }
                fieldChange.remove = false;
                fieldChange.removeAll = false;
                fieldChange.fieldIndex = 0;
                fcis.Add(fieldChange);
            }

            // The change object also switches the entry to the configured template and keeps
            // existing tags and links, since their change arrays are empty.
            changeObj.fieldChanges = fcis.ToArray();
            changeObj.newTemplateId = tmpl.ID;
            return changeObj;
        }

        /// <summary>
        /// Turns X-Priority numbers into localized labels: 1 is HIGH, 5 is LOW, and 3 or any other
        /// number, such as 2 or 0, is NORMAL.
        /// </summary>
        private string getPriorityString(int priority)
        {
            switch (priority)
            {
                case 1:
                    return StringTable.GetString("HIGH");
                case 3:
                    return StringTable.GetString("NORMAL");
                case 5:
                    return StringTable.GetString("LOW");
                default:
                    return StringTable.GetString("NORMAL");
            }
        }

        /// <summary>
        /// Only files whose extension is ".msg", compared case-insensitively, are parsed; any other
        /// path returns null without opening the file. Parsing or mapping errors also yield null.
        /// </summary>
        public MetadataChanges GetEmailMetadataChangeObj(string msgPath, string curRepoName, UserSettings.UserSettings userSettings)
        {
            MetadataChanges mdChangeObj = null;
            if (string.Equals(Path.GetExtension(msgPath), ".msg", StringComparison.InvariantCultureIgnoreCase))
            {
                try
                {
                    OutlookStorage.Message msg = new OutlookStorage.Message(msgPath);
                    if (msg != null)
                    {
                        string from = msg.From;
                        mdChangeObj = GetEmailMetadataChangeObj(curRepoName, msg);
                        // The message is disposed only after the field values have been copied out
                        // of it.
                        msg.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    mdChangeObj = null;
                }
            }
            return mdChangeObj;
        }

        /// <summary>
        /// Passes false as the final argument of the longer overload.
        /// </summary>
        public string StartImportEntryAuto(string curRepoName, string fileManToken, int folderID, string suggestedName, bool isMsgAttachment, SessionCountObj sessionCountObj, Dictionary<string, object> pdfOptions)
        {
            return StartImportEntryAuto(curRepoName, fileManToken, folderID, suggestedName, isMsgAttachment, sessionCountObj, pdfOptions, false);
        }

        /// <summary>
        /// Prepares an existing document to receive a new version and then starts the import
        /// through OverwriteExistingHelper. The document is object-locked while it is put under
        /// version control if needed and checked out. A persistent lock owned by the current user
        /// is then released before the import starts. The finally block releases the object lock
        /// whether setup succeeds or throws.
        /// </summary>
        public string StartImportVersion(ImportTask task)
        {
            WebAccessSession session = WebAccessSession.GetSessionObject();
            LFDocument currentDocument = (LFDocument)session.OpenEntries.OpenEntry(task.Repository, task.NewVersionEntryID, OpenOption.UseCached, ShortcutOption.FollowShortcut);
            currentDocument.LockObject(Lock_Type.IGNORE_PLOCK);
            try
            {
                    LFVersionControlInfo versionCtrlInfo = currentDocument.VersionControlInfo;
                    if (!versionCtrlInfo.IsVersionControlled)
                    {
                        versionCtrlInfo.PutUnderVersionControl();
                    }
                    if (!versionCtrlInfo.IsCheckedOutByMe)
                    {
                        versionCtrlInfo.CheckOut();
                    }

                    DocumentImporter importer = new DocumentImporterClass();
                    importer.Document = currentDocument;

                    FileImportServiceEntry entry = new FileImportServiceEntry(importer, CreateEntryToken());
                    FileImportServiceEntry.Params parameters = new FileImportServiceEntry.Params(currentDocument.Database, task.FileToken);
                    parameters.PdfOptions = task.PdfOptions;
                    parameters.MsgOptions = task.MsgOptions;
                    parameters.MetadataChanges = task.MetadataChanges;
                    parameters.GenSearchText = task.GenerateText;
                    // A check-in document ID is passed on only when both the target entry and the
                    // check-in ID are positive.
                    if (task.NewVersionEntryID > 0 && task.CheckInDocID > 0)
                    {
                        parameters.CheckInDocID = task.CheckInDocID;
                    }
                    entry.IsNewVersion = true;
                    entry.VersionLabels = task.VersionLabels;
                    entry.VersionComment = task.VersionComment;

                    LFPLockData plockData = currentDocument.PLockData;
                    if (plockData.IsOwnedByMe)
                    {
                        plockData.IsLocked = false;
                        plockData.Update();
                    }

                    return OverwriteExistingHelper(entry, parameters);
            }
            finally
            {
                currentDocument.UnlockObject();
            }
        }

        /// <summary>
        /// Takes an OL_LOCK object lock on the target and starts an import that replaces its
        /// content from the uploaded file token. Unlike StartImportVersion, this method does not
        /// release that lock itself.
        /// </summary>
        public string StartImportOverwriteExisting(LFDocument document, string fileManToken)
        {
            document.LockObject(Lock_Type.OL_LOCK);

            DocumentImporter importer = new DocumentImporterClass();
            importer.Document = document;

            FileImportServiceEntry entry = new FileImportServiceEntry(importer, CreateEntryToken());
            FileImportServiceEntry.Params parameters = new FileImportServiceEntry.Params(document.Database, fileManToken);
            return OverwriteExistingHelper(entry, parameters);
        }

        /// <summary>
        /// Draws 4 random bytes and clears the sign bit, giving 0 to 2147483647 written as
        /// lowercase hex without padding. For example, bytes producing -1 (0xFFFFFFFF) become
        /// 0x7FFFFFFF, which is "7fffffff". Tokens are not checked against existing keys, and
        /// Dictionary.Add in StartImportBriefcase throws if one repeats.
        /// </summary>
        private string CreateEntryToken()
        {
            byte[] randomBytes = new byte[4];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(randomBytes);
            }
            return (BitConverter.ToInt32(randomBytes, 0) & int.MaxValue).ToString("x");
        }
        /// <summary>
        /// get display name of the attachment
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        protected string getDisplayName(string filePath, bool retainExtension)
        {
            // Strips everything up to and including the second underscore. For example,
            // "a_b_Re_Hello.msg" with retainExtension false gives "a_b_Re_Hello", which splits
            // into a, b, Re and Hello, so the method returns "Re_Hello".
            string displayName = null;
            if (retainExtension)
            {
                displayName = Path.GetFileName(filePath);
            }
            else
            {
                displayName = Path.GetFileNameWithoutExtension(filePath);
            }

            string[] tmp = displayName.Split("_".ToCharArray());

            string Subject = String.Join("_", tmp, 2, tmp.Length - 2);
            return Subject;
        }

        /// <summary>
        /// Starts a background briefcase import and returns its token. It returns null if the
        /// upload token has no file and "" if the file is not classified as "Briefcase". It throws
        /// a localized exception when the target folder cannot be resolved or the volume is
        /// missing.
        /// </summary>
        public string StartImportBriefcase(string curRepoName, string token, string entryFolder, int volumeID, bool autoRename, Folder_Conflict_Action folderConflict)
        {
            UploadManager uploadManager = UploadManager.Instance;
            string filePath = uploadManager.getFilePath(token);
            if (filePath == null)
                return null;

            entryFolder = Path.Combine(entryFolder, "tempFile");

            ConnectionManager connMgr = ConnectionManager.GetConnectionManager(HttpContext.Current.Session);
            LFDatabase db = connMgr.GetRepositoryByName(curRepoName);
            WebAccessSession session = WebAccessSession.GetSessionObject();
            UserSettings.UserSettings curSettings = session.ConnectionManager.GetUserSettings(db);

            string docType = curSettings["[OPTIONS]ImportConversionList"];

            LFFolder entryObj = null;
            try
            {
                entryObj = EntryHelper.GetLFFolderEntry(db, EntryHelper.getFolder(entryFolder));
            }
            catch (Exception)
            {
                throw new Exception(StringTable.GetString("NO_PERMISSION_TO_CREATE_SPECIFIED_PARENT_FOLDER_STRUCTURE"));
            }
            // A volumeID of -1 selects the target folder's default volume; any other ID is looked
            // up in the repository.
            LFVolume volume = volumeID == -1 ? entryObj.DefaultVolume : db.GetVolumeByID(volumeID);
            if (volume == null)
                throw new Exception(StringTable.GetString("IMPORT_INVALID_VOLUME_SELECTED_ERROR"));

            string documentType = FileImportType.getDocumentType(filePath, docType);
            if (documentType.Equals("Briefcase"))
            {
                string entryToken = CreateEntryToken();

                BriefcaseImportServiceEntry entry = new BriefcaseImportServiceEntry(entryToken);
                // The entry is registered before its thread starts, so a status poll made right
                // after the token is returned already finds it.
                lock (m_importMap)
                    m_importMap.Add(entry.Token, entry);

                Thread thread = new Thread(new ParameterizedThreadStart(entry.startImport));
                // Copies the request thread's culture and UI culture so culture-dependent work on
                // the worker thread matches the request.
                thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                thread.Name = entryToken;

                // The worker receives file path, folder, volume and conflict action as a single
                // ArrayList in this fixed order, because a ParameterizedThreadStart takes one
                // object.
                ArrayList objectList = new ArrayList(4);
                objectList.Add(filePath);
                objectList.Add(entryObj);
                objectList.Add(volume);
                objectList.Add(folderConflict);


                thread.Start(objectList);
                return entry.Token;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Returns false when the token is not registered (KeyNotFoundException) or belongs to a
        /// non-briefcase entry (InvalidCastException); otherwise it starts a new worker thread with
        /// the password. The thread is started outside the lock.
        /// </summary>
        public bool ResumeBriefcaseImportWithPassword(string token, string password)
        {
            try
            {
                BriefcaseImportServiceEntry entry;
                lock (m_importMap)
                    entry = (BriefcaseImportServiceEntry)m_importMap[token];
                Thread thread = new Thread(new ParameterizedThreadStart(entry.resumeImportWithPassword));
                thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                thread.Name = token;

                thread.Start(password);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Resumes a paused briefcase import on a new thread with the user's template
        /// configuration. As with the password resume, an unknown or wrong-type token returns false
        /// instead of throwing.
        /// </summary>
        public bool ResumeBriefcaseImport(string token, BriefcaseTemplateConfigureInfoList configureList)
        {
            try
            {
                BriefcaseImportServiceEntry entry;
                lock (m_importMap)
                    entry = (BriefcaseImportServiceEntry)m_importMap[token];
                Thread thread = new Thread(new ParameterizedThreadStart(entry.resumeImport));
                thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                thread.Name = token;

                thread.Start(configureList);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Continues a PDF import that stopped for a password. GetCompletionStatus keeps such
        /// entries registered, which is what makes this lookup possible after the failure is
        /// reported.
        /// </summary>
        public bool ResumePdfImport(string token, string password)
        {
            try
            {
                FileImportServiceEntry entry;
                lock (m_importMap)
                    entry = (FileImportServiceEntry)m_importMap[token];
                Thread thread = new Thread(new ParameterizedThreadStart(entry.ResumePdfImport));
                thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                thread.Name = token;

                thread.Start(password);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// An unknown token is ignored. The entry is only told to cancel, and it stays registered
        /// until a status poll removes it.
        /// </summary>
        public void CancelImport(string token)
        {

            lock (m_importMap)
            if (m_importMap.ContainsKey(token))
            {
                m_importMap[token].cancelImport();
            }
        }

        /// <summary>
        /// An unknown token is ignored. The message is handed to the entry and later shows up as
        /// errMessage in the status report.
        /// </summary>
        public void FailImport(string token, string message)
        {
            lock (m_importMap)
            if (m_importMap.ContainsKey(token))
            {
                m_importMap[token].failImport(message);
            }
        }

        /// <summary>
        /// Chooses between the uploaded name and the user's default auto-name. Auto-naming applies
        /// when "[SETTINGS]AutonameImports" is "Yes" for non-Outlook files, or
        /// "[SETTINGS]AutonameEmails" is "Yes" for Outlook messages, and the default name is
        /// non-empty. For example, with auto-name "Doc", entryName "report.pdf" and type
        /// Electronic, the result is "Doc.pdf".
        /// </summary>
        public string getImportFileNameSuggestion(LFDatabase lfdb, UserSettings.UserSettings curSettings, string entryName, string documentType, bool isOutlookMsg)
        {
            string fileNameToImport = string.Empty;
            bool shouldAutoname = ((!isOutlookMsg) && string.Equals(curSettings["[SETTINGS]AutonameImports"], "Yes"));
            shouldAutoname |= (isOutlookMsg && string.Equals(curSettings["[SETTINGS]AutonameEmails"], "Yes"));
            string autoname = shouldAutoname ? curSettings["[SETTINGS]AutonameDefDocName"] : null;
            if (!string.IsNullOrEmpty(autoname))
            {
                fileNameToImport = autoname;
                // The extension is kept for Electronic documents unless
                // "[OPTIONS]RetainFileExtensions" is exactly "No"; a missing setting therefore
                // keeps it.
                if (string.Equals("Electronic", documentType) && !string.Equals(curSettings["[OPTIONS]RetainFileExtensions"], "No"))
                {
                    int dotIndex = entryName.LastIndexOf('.');
                    if (dotIndex >= 0)
                    {
                        string extension = entryName.Substring(dotIndex);
                        // A backslash after the last dot means the dot belonged to a folder name,
                        // as in "a.b\\c", so no extension is appended and the result is just the
                        // auto-name.
                        if (extension.Contains("\\"))
                        {
                            extension = "";
                        }
                        fileNameToImport += extension;
                    }
                }
            }
            else
                fileNameToImport = entryName;
            return fileNameToImport;
        }
    }
}
