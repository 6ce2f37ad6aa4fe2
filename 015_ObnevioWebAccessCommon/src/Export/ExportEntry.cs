using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Obnevio.DocumentServices;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Audit;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Kinds of content whose stored checksum did not match; several may be set at once.
    /// </summary>
    [Flags]
    public enum InvalidChecksumType
    {
        NONE = 0,
        IMAGE = 1,
        EDOC = 2,
        ATTACHMENT = 4
    }

    /// <summary>
    /// Raised when content read for an export does not match its stored checksum.
    /// </summary>
    public class ChecksumMismatchEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The progress of one export job as the dialogs show it.
    /// </summary>
    [Serializable]
    public partial class ExportStatus
    {
        public int Completion = 0;
        public ExportState State = ExportState.STARTING;
        public string CompletionMessage = string.Empty;
        public bool hasInvalidChecksum = false;
        public InvalidChecksumType invalidChecksumType = InvalidChecksumType.NONE;
        public int warningCount = 0;
        public bool hasWarningLog = false;
        public int WatermarkSelectDoc = -1;
        public string FailMsg = string.Empty;
        public Token LogToken = null;
        public int EntriesExported = 0;
        public bool hasWarnings = false;
    }

    /// <summary>
    /// One export job: started on a worker thread by ExportServiceManager with its arguments,
    /// it reports its progress on Status (saved to the session's web storage under its token by
    /// SaveState) and hands its result file to the data store, from which the download pages read
    /// it by the same token.
    /// </summary>
    [Serializable]
    public abstract class ExportEntry : IStoredContent
    {
        /// <summary>Web storage cell of the entry with this token.</summary>
        internal static string StorageKey(Token token)
        {
            return "ExportEntry/" + token;
        }

        [NonSerialized]
        protected WARepository m_repo;
        protected readonly string m_aspSessionId;
        private readonly string m_webStorageSessionId;
        protected ExportStatus m_status = new ExportStatus();
        protected string m_name = string.Empty;
        protected int m_numFiles;
        protected int m_currentFileIndex;
        protected string m_curEntryPath = string.Empty;
        protected int m_curEntryId;
        protected StringBuilder m_checksumLog = new StringBuilder();
        private int[] m_versionNumbers;
        private int m_reason = -1;
        private string m_exportComment = string.Empty;
        private readonly DateTime m_datetime = DateTime.Now;

        protected ExportEntry(WARepository repo, Token token)
        {
            m_repo = repo;
            Token = token;
            m_aspSessionId = repo.ASPSessionID;
            m_webStorageSessionId = repo.WebStorageSessionId;
            Extension = string.Empty;
            MimeType = string.Empty;
        }

        public Token Token { get; private set; }

        string IStoredContent.SessionId
        {
            get { return m_aspSessionId; }
        }

        /// <summary>The data store of the export jobs, where the finished file is kept under the token.</summary>
        public WADataStore DataStore
        {
            get { return ExportServiceManager.Instance.DataStore; }
        }

        /// <summary>
        /// The name of the download. When exactly one version is exported its number is added to
        /// the name before the extension.
        /// </summary>
        public string Name
        {
            get
            {
                if (VersionNumbers != null && VersionNumbers.Length == 1)
                {
                    string extension = System.IO.Path.GetExtension(m_name);
                    return System.IO.Path.ChangeExtension(string.Format(StringTable.GetString("DOC_NAME_AND_REV_FORMATTER"),
                        System.IO.Path.GetFileNameWithoutExtension(m_name), VersionNumbers[0]), extension);
                }
                return m_name;
            }
        }

        /// <summary>The extension of the file made, with or without its dot.</summary>
        public string Extension { get; set; }

        public string MimeType { get; set; }

        public ExportStatus Status
        {
            get { return m_status; }
        }

        public ExportType ExportType { get; internal set; }

        /// <summary>True for a print job: print rights and print audit events instead of export ones.</summary>
        public bool Printing { get; set; }

        public DateTime DateTime
        {
            get { return m_datetime; }
        }

        public int ExportReasonID
        {
            get { return m_reason; }
            set { m_reason = value; }
        }

        public string ExportComment
        {
            get { return m_exportComment; }
            set { m_exportComment = value; }
        }

        /// <summary>Set while the file is being downloaded.</summary>
        public bool Downloading { get; internal set; }

        /// <summary>
        /// The versions to export; null when the current document is exported. A single version
        /// 0 stands for the current document too.
        /// </summary>
        public int[] VersionNumbers
        {
            get { return m_versionNumbers; }
            set
            {
                m_versionNumbers = value;
                if (m_versionNumbers != null && m_versionNumbers.Length == 1 && m_versionNumbers[0] == 0)
                {
                    m_versionNumbers = null;
                }
            }
        }

        /// <summary>The worker thread's start: hands the arguments to the overload of their kind.</summary>
        public virtual void StartExportFunc(ExportEntryArgs arguments)
        {
            if (arguments is MultiExportEntryArgs)
            {
                StartExportFunc((MultiExportEntryArgs)arguments);
            }
            else if (arguments is SingleExportEntryArgs)
            {
                StartExportFunc((SingleExportEntryArgs)arguments);
            }
            else
            {
                throw new NotSupportedException(GetType().Name);
            }
        }

        protected virtual void StartExportFunc(SingleExportEntryArgs arguments)
        {
            throw new NotSupportedException(GetType().Name);
        }

        protected virtual void StartExportFunc(MultiExportEntryArgs arguments)
        {
            throw new NotSupportedException(GetType().Name);
        }

        /// <summary>Keeps the job's worker task alive during long steps.</summary>
        public virtual void PingTask()
        {
        }

        /// <summary>Stores the entry, with its status, where GetExportEntry finds it.</summary>
        protected internal void SaveState()
        {
            Save();
        }

        internal void Save()
        {
            StorageCenterHelper.GetWebStorage(m_webStorageSessionId).SetStorage(StorageKey(Token), this);
        }

        /// <summary>True once the job was cancelled through ExportServiceManager.CancelExport.</summary>
        protected internal bool IsCanceled()
        {
            return WATaskManager.IsTaskCanceled(StorageCenterHelper.GetWebStorage(m_webStorageSessionId), Token);
        }

        /// <summary>Removes the file made, if any.</summary>
        public virtual void CancelExport()
        {
            try
            {
                DataStore.AbandonData(Token);
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
            }
        }

        #region Audit

        /// <summary>
        /// A reason is needed when the session audits the class of the export and the repository
        /// offers reasons for its event.
        /// </summary>
        protected bool NeedsAuditReason(WARepository repo, AuditClasses auditClass, AuditEventType eventType)
        {
            return repo.SessionAdapter.SuccessAuditMask.HasFlag(auditClass) && repo.GetAuditReasons(eventType).Any();
        }

        /// <summary>
        /// Shows that the job waits for its audit reason and blocks until ExportReasonID is set or
        /// the job is cancelled.
        /// </summary>
        protected void WaitOnAuditReason(WARepository repo)
        {
            Status.State = ExportState.WAITING_FOR_AUDIT_REASON;
            SaveState();
            while (ExportReasonID < 0 && !IsCanceled())
            {
                PingTask();
                Thread.Sleep(200);
            }
            Status.State = ExportState.EXPORTING;
            SaveState();
        }

        protected void CreateExportAuditEvent(WARepository repo, DocumentInfo info)
        {
            CreateExportAuditEvent(repo, info, null, null, null);
        }

        protected void CreateExportAuditEvent(WARepository repo, DocumentInfo info, DocumentVersion docVersion, List<int> pages, string watermarkText)
        {
            CreateExportAuditEvent(repo, info, docVersion, null, watermarkText, pages);
        }

        /// <summary>
        /// Reports the export (or print) of the document with the reason picked for this job, the
        /// format made, the pages and the watermarks applied.
        /// </summary>
        protected void CreateExportAuditEvent(WARepository repo, DocumentInfo info, DocumentVersion docVersion, string nameOverride, string watermarkText, List<int> pages = null)
        {
            AuditEventType eventType = Printing ? AuditEventType.Print : AuditEventType.Export;
            AuditEvent auditEvent = new AuditEvent(eventType, repo.Session);
            foreach (AuditReason reason in repo.GetAuditReasons(eventType))
            {
                if (reason.Id == ExportReasonID)
                {
                    auditEvent.AuditReasonId = reason.Id;
                    break;
                }
            }
            auditEvent.Comment = ExportComment;
            auditEvent.Format = (Extension ?? string.Empty).TrimStart('.');
            if (pages != null && pages.Count > 0)
            {
                auditEvent.PageRange = new PageRange(pages.Min(), pages.Max());
            }
            if (!string.IsNullOrEmpty(watermarkText))
            {
                auditEvent.Watermark = watermarkText;
            }
            auditEvent.ReportAuditEvent(info);
        }

        #endregion

        /// <summary>The document a shortcut refers to; any other entry as it is.</summary>
        public static EntryInfo GetReferencedEntry(EntryInfo entry)
        {
            if (entry == null)
            {
                return null;
            }
            return EntryHelper.GetRealEntry(entry);
        }

        /// <summary>
        /// The "watermark on export" the user opted into, when the session may watermark; false
        /// when there is none or its setting does not parse.
        /// </summary>
        public static bool GetOptionalExportWatermark(WAUserSettings settings, WARepository repo, out WatermarkSpecification spec)
        {
            spec = null;
            if (!StringUtil.GetBooleanValue(settings["[Settings]OptionalWatermarkUseExport"], false)
                || StringUtil.GetBooleanValue(settings["[WebAccess]IgnoreUseOptWatermarkExport"], false))
            {
                return false;
            }
            int watermarkNumber;
            if (!int.TryParse(settings["[Settings]OptionalWatermarkExport"], out watermarkNumber))
            {
                return false;
            }
            try
            {
                WatermarkDefinition definition = new WatermarkDefinition(watermarkNumber, settings[string.Format("[Settings]OptionalWatermark{0}", watermarkNumber)]);
                spec = WatermarkSpecHelper.CreateOptionalWatermark(definition, repo);
                return spec != null;
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
                return false;
            }
        }

        #region Checksums

        protected static string GetWarningTypeString(InvalidChecksumType typeVal)
        {
            List<string> tokens = new List<string>();
            if ((typeVal & InvalidChecksumType.IMAGE) == InvalidChecksumType.IMAGE)
            {
                tokens.Add(StringTable.GetString("INVALIDCHECKSUMTYPE_IMAGE_DISPLAY_STRING"));
            }
            if ((typeVal & InvalidChecksumType.EDOC) == InvalidChecksumType.EDOC)
            {
                tokens.Add(StringTable.GetString("INVALIDCHECKSUMTYPE_EDOC_DISPLAY_STRING"));
            }
            if ((typeVal & InvalidChecksumType.ATTACHMENT) == InvalidChecksumType.ATTACHMENT)
            {
                tokens.Add(StringTable.GetString("INVALIDCHECKSUMTYPE_ATTACHMENT_DISPLAY_STRING"));
            }
            return string.Join(",", tokens.ToArray());
        }

        /// <summary>Counts and logs an electronic file whose checksum did not match.</summary>
        protected void electronicFile_InvalidChecksum(object sender, ChecksumMismatchEventArgs e)
        {
            Status.warningCount++;
            Status.invalidChecksumType |= InvalidChecksumType.EDOC;
            Status.hasInvalidChecksum = true;
            m_checksumLog.AppendFormat(StringTable.GetString("INVALID_CHECKSUM_WARNING_LINE_FORMATTER"), m_curEntryPath,
                GetWarningTypeString(InvalidChecksumType.EDOC));
        }

        /// <summary>Page progress of a PDF made by the helper process; a cancelled job stops it.</summary>
        protected void docExportRef_PdfPageExported(object pContext, int pagesProcessed, int totalPages, ref bool bCancel)
        {
            if (IsCanceled() || Status.State == ExportState.FAILED)
            {
                bCancel = true;
            }
            if (totalPages > 0)
            {
                Status.Completion = pagesProcessed * 100 / totalPages;
            }
            SaveState();
        }

        #endregion

        /// <summary>Adds a line to the job's warning log (made at its first warning), which is offered by Status.LogToken.</summary>
        public void WriteToWarningLog(string message)
        {
            if (Status.LogToken == null)
            {
                Status.LogToken = Token.NewToken();
            }
            System.IO.File.AppendAllText(LogDataStore.GetLogPathByToken(Status.LogToken), message + Environment.NewLine);
            LogDataStore.GetLogDataStore().UploadLog(Status.LogToken, LogDataStore.GetLogPathByToken(Status.LogToken));
        }
    }
}
