/*
 * Runs document exports on a worker thread and reports their progress through a status object that
 * other threads read. ExportEntry holds the output paths, format, audit reason and checksum log.
 * Before exporting, an entry may block its thread on an event handle until another thread supplies
 * an audit reason or a watermark choice. After exporting, it reports an audit event with the page
 * range and watermark texts. Checksum callbacks add warning counts and log lines, comparing
 * against the last logged document and type to decide whether a warning is a repeat.
 * ExportImageEntry unpacks its argument list, checks rights, resolves a shortcut and passes one
 * document to ExportAsImage, while both image entries map a format to a MIME type, an extension
 * and a multiple-pages flag.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Text;
using System.Threading;
// LF Image Library includes
using Imaging = Obnevio.Drawing.Unmanaged;
using LFSO91Lib;
using AccuExport = DocumentProcessor91;
using UserSettings = Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.Security;

namespace Obnevio.WebAccess.Common
{
    #region Export Entries

    /// <summary>
    /// A basic export status class
    /// </summary>
    public class ExportStatus
    {
        public int Completion = 0;
        /// <summary>
        /// Other threads read this to see where the export stands. WaitOnAuditReason and
        /// WaitOnWatermarkSelection set the waiting states, and any exception caught in
        /// StartExportFunc sets FAILED.
        /// </summary>
        public ExportState State = ExportState.STARTING;
        /// <summary>
        /// Set by the checksum callbacks. invalidChecksumType is combined with OR as a flag set, so
        /// one export can end with IMAGE and ATTACHMENT both on, and warningCount grows once per
        /// callback that passes the repeat check.
        /// </summary>
        public bool hasInvalidChecksum = false;
        public InvalidChecksumType invalidChecksumType = InvalidChecksumType.NONE;
        public int warningCount = 0;
        public bool hasWarningLog = false;

        public int WatermarkSelectDoc = -1;
        /// <summary>
        /// Holds the standardized message of the exception that ended the export in FAILED state,
        /// and stays empty otherwise.
        /// </summary>
        public string FailMsg = String.Empty;

        public int LogToken = 0;
    }

    /// <summary>
    /// Abstract Export Entry
    /// </summary>
    public abstract class ExportEntry
    {
        // ExportStatus for this file
        protected ExportStatus m_status = new ExportStatus();

        // Auditing reason id
        protected int m_reason = -1;

        // Audit comment
        protected string m_exportComment = string.Empty;

        /// <summary>
        /// When false, both wait methods return at once instead of blocking, so the export goes on
        /// with whatever reason and watermark values are already set.
        /// </summary>
        protected bool m_usethreading = true;

        // Path to the file
        protected string m_filePath = string.Empty;

        // Path to the temp file, used in multipage TIFF conversion
        protected string m_tempFilePath = string.Empty;

        // Name of the file
        protected string m_name = string.Empty;

        // Extension of the converted file
        protected string m_extension = string.Empty;

        // MimeType of the converted file
        protected string m_mimeType = string.Empty;

        // Date of the export
        private DateTime m_datetime = System.DateTime.Now;

        // WaitHandle used for auditing
        protected EventWaitHandle m_evh;

        /// <summary>
        /// Replaced by a new handle at each watermark wait and null before the first one, so
        /// WatermarkWaitHandle returns null until the export thread starts waiting.
        /// </summary>
        protected EventWaitHandle m_evhWatermarkSelection;

        // Keep track of info for export log
        protected InvalidChecksumType m_lastLoggedChecksumType;
        /// <summary>
        /// Receives one formatted line per logged warning. The callbacks read m_curDocumentPath, so
        /// it has to name the document being exported when they fire, and they compare it with the
        /// last logged path and type.
        /// </summary>
        protected StringBuilder m_checksumLog = new StringBuilder();
        protected string m_curDocumentName = string.Empty;
        protected string m_curDocumentPath = string.Empty;
        protected string m_lastLoggedDocumentPath = string.Empty;

        public string localDocWatermarkString = "";
        public string globalWatermarkString = "";
        public List<int> globalTagWatermarks = new List<int>();

        public bool globalApplyWatermark = false;

        private int[] m_versionNumbers;

        protected ExportEntry()
        {
        }

        public string FilePath { get { return this.m_filePath; } }

        public string TempFilePath { get { return this.m_tempFilePath; } }

        /// <summary>
        /// For a single-version export, the version number is put into the name through the
        /// DOC_NAME_AND_REV_FORMATTER string and the original extension is re-applied. For example,
        /// "Report.pdf" with VersionNumbers {3} becomes the formatter's text built from "Report"
        /// and 3, ending in ".pdf". With no versions or several versions, the stored name is
        /// returned unchanged.
        /// </summary>
        public string Name
        {
            get
            {
                if (VersionNumbers != null && VersionNumbers.Length == 1)
                {
                    var extension = System.IO.Path.GetExtension(m_name);    // keep the original file extension
                    return System.IO.Path.ChangeExtension(String.Format(
                                                            StringTable.GetString("DOC_NAME_AND_REV_FORMATTER"),
                                                            System.IO.Path.GetFileNameWithoutExtension(m_name),
                                                            VersionNumbers[0]), extension);
                }
                return m_name;
            }
        }

        public string Extension { get { return m_extension; } }

        public string MimeType { get { return m_mimeType; } }

        public ExportStatus Status { get { return this.m_status; } }

        public EventWaitHandle ExportReasonWaitHandle { get { return this.m_evh; } }

        public EventWaitHandle WatermarkWaitHandle { get { return this.m_evhWatermarkSelection; } }

        public int ExportReasonID { get { return this.m_reason; } set { this.m_reason = value; } }

        public string ExportComment { get { return this.m_exportComment; } set { this.m_exportComment = value; } }

        public bool UseThreading { get { return this.m_usethreading; } set { this.m_usethreading = value; } }

        public DateTime DateTime { get { return this.m_datetime; } }

        /// <summary>
        /// Read from configuration on every access, and the same limit applies to every entry.
        /// </summary>
        public static int PageLimit
        {
            get
            {
                return Configuration.PDFPageLimit;
            }
        }

        /// <summary>
        /// Entry point run on the export thread. The base does nothing, and each subclass casts the
        /// argument to the layout it expects.
        /// </summary>
        virtual public void StartExportFunc(object data) { }



        /// <summary>
        /// List of VersionNumberIndexes to export. If the export is not versioned, return null. Export single version should amount
        /// to an array with a single element.
        /// </summary>
        public int[] VersionNumbers
        {
            get { return m_versionNumbers; }
            set
            {
                m_versionNumbers = value;
                // A single version 0 is stored as null, so the export is treated as unversioned
                // and Name returns the plain name. For example, {0} becomes null while {5} and {0,
                // 2} are kept as given.
                if (m_versionNumbers != null && m_versionNumbers.Length == 1 && m_versionNumbers[0] == 0)
                {
                    m_versionNumbers = null;
                }
            }
        }

        #region Audit Event Management


        /// <summary>
        /// Determine if the server administrator requires a reason be entered when exporting
        /// </summary>
        /// <returns>True if an export reason is required</returns>
        protected bool NeedsAuditReason(LFDatabase db, Audit_Event ae)
        {
            // Returns true only when page-export events are audited on the connection and at least
            // one audit reason is available for the given event. If either check fails, the export
            // does not wait for a reason.
            LFConnection cn = db.CurrentConnection;
            bool blnExportIsAudited = cn.get_IsEventClassAudited(Audit_Event_Class.ACE_EVENT_PAGE_EXPORTED);

            if (!blnExportIsAudited)
            {
                return false;
            }

            ILFCollection audit_reasons = cn.GetAvailableAuditReasons(ae);
            bool boolAuditReasonsAvailable = audit_reasons.Count > 0;

            if (!boolAuditReasonsAvailable)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Wait for the audit reason token
        /// </summary>
        /// <param name="db"></param>
        protected void WaitOnAuditReason(LFDatabase db)
        {
            // With threading off, nothing waits and m_evh keeps its old value, so the export
            // continues with the current ExportReasonID.
            if (m_usethreading)
            {
                // Create a new wait handle before the status shows the wait, so a caller that
                // sees WAITING_FOR_AUDIT_REASON sets this handle
                m_evh = new EventWaitHandle(false, EventResetMode.AutoReset);

                // Update the status so the user knows we are waiting
                m_status.State = ExportState.WAITING_FOR_AUDIT_REASON;

                // This blocks the export thread until another thread sets ExportReasonWaitHandle.
                // AutoReset releases exactly one waiter.
                m_evh.WaitOne();
            }
        }

        /// <summary>
        /// Wait for the watermark selection
        /// </summary>
        protected void WaitOnWatermarkSelection()
        {
            if (m_usethreading)
            {
                // Create a new wait handle before the status shows the wait, as for the audit
                // reason
                m_evhWatermarkSelection = new EventWaitHandle(false, EventResetMode.AutoReset);

                // Update the status so the user knows we are waiting
                m_status.State = ExportState.WAITING_FOR_WATERMARK_SELECTION;

                // This blocks until WatermarkWaitHandle is set.
                m_evhWatermarkSelection.WaitOne();
            }
        }

        /// <summary>
        /// Get the available export audit reasons
        /// </summary>
        /// <param name="db"></param>
        /// <returns>returns available export audit reasons</returns>
        protected ILFCollection GetExportAuditReasons(LFDatabase db, Audit_Event ae)
        {
            // Queries the connection on every call, so the list reflects the reasons offered at
            // that moment.
            LFConnection cn = db.CurrentConnection;
            ILFCollection audit_reasons = cn.GetAvailableAuditReasons(ae);
            return audit_reasons;
        }

        /// <summary>
        /// Create audit event for the document
        /// </summary>
        /// <param name="doc"></param>
        protected void CreateAuditEvent(LFDocument doc)
        {
            // Reports with an empty page range and no group watermark, so PageRange is left at the
            // event's default.
            CreateAuditEvent(doc, "", "");
        }

        protected void CreateAuditEvent(LFDocument doc, List<Int32> pages, string auditWatermark)
        {
            // RangeTokenizer turns the page list into a range string before the report is made.
            CreateAuditEvent(doc, RangeTokenizer.ConvertListToRange(pages), auditWatermark);
        }

        protected void CreateAuditEvent(LFDocument doc, List<Int32> pages)
        {
            CreateAuditEvent(doc, RangeTokenizer.ConvertListToRange(pages), "");
        }

        /// <summary>
        /// Create audit event for the document
        /// </summary>
        /// <param name="doc">LFDocument</param>
        /// <param name="pageRange">Range of pages</param>
        protected void CreateAuditEvent(LFDocument doc, string pageRange, string auditGroupWatermark)
        {
            // The reason is found by matching ExportReasonID against the available reasons. With
            // the default -1, or an ID that is not offered, no reason is attached, but the event
            // is still reported.
            LFDatabase db = doc.Database;
            ILFCollection audit_reasons = GetExportAuditReasons(db, Audit_Event.ACE_EVENT_PAGE_EXPORTED);
            LFAuditEvent audit_event = new LFAuditEvent();

            foreach (LFAuditReason ar in audit_reasons)
            {
                if (ar.ID == this.ExportReasonID)
                {
                    audit_event.SetAuditReason(ar);
                    break;
                }
            }

            // Own all the required stuff
            audit_event.EventType = Audit_Event.ACE_EVENT_PAGE_EXPORTED;
            // An empty range leaves PageRange unset, so the event carries no page range.
            if (!String.IsNullOrEmpty(pageRange))
            {
                audit_event.PageRange = pageRange;
            }

            // The watermark text is the group watermark, if present, followed by each tag
            // watermark of the document, joined by carriage returns. For example, a group
            // watermark A and tag rows B and C give A, B and C on separate lines. With neither
            // present, Watermark is not set.
            ILFTagWatermarkListing tagWatermarkListing = doc.GetTagWatermarks();
            if (!String.IsNullOrEmpty(auditGroupWatermark)
                || (tagWatermarkListing != null && tagWatermarkListing.RowCount > 0))
            {
                List<string> watermarkList = new List<string>();
                if (!String.IsNullOrEmpty(auditGroupWatermark))
                {
                    watermarkList.Add(auditGroupWatermark);
                }
                if (tagWatermarkListing != null && tagWatermarkListing.RowCount > 0)
                {
                    // Tag watermark rows are read from index 1 through RowCount inclusive.
                    for (int i = 1; i <= tagWatermarkListing.RowCount; i++)
                    {
                        watermarkList.Add(tagWatermarkListing.get_DatumByColType(i, Tag_Column.WATERMARK).ToString());
                    }
                }

                audit_event.Watermark = String.Join("\r", watermarkList.ToArray());
            }


            // fill in the format
            audit_event.Format = this.m_extension;

            // Then finally, report the Audit Event
            audit_event.ReportAuditEvent(doc, ExportComment);
        }

        #endregion

        /// <summary>
        ///  retrieve document or shortcut to document referenced
        /// </summary>
        /// <param name="en"></param>
        /// <returns></returns>
        protected static ILFEntry GetReferencedEntry(ILFEntry en)
        {
            // A null entry comes back as null, and any entry that is not a shortcut is returned as
            // it is. A shortcut is replaced by the entry it references.
            if (en == null)
            {
                return null;
            }
            if (en.EntryType != EntryType.ETF_SHORTCUT)
            {
                return en;
            }

            LFShortcut sl = en as LFShortcut;
            return sl.EntryReferenced;
        }

        /// <summary>
        /// Cancel an export.
        /// </summary>
        public virtual void CancelExport()
        {
            try
            {
                // Each file is deleted in its own try block, so a failure on the output file still
                // lets the temp file be removed. Errors are swallowed and nothing is reported.
                if (!String.IsNullOrEmpty(FilePath))
                {
                    File.Delete(FilePath);
                }
            }
            catch (Exception)
            {
                // Don't know what to do on an exception
            }
            try
            {
                if (!String.IsNullOrEmpty(TempFilePath))
                {
                    File.Delete(TempFilePath);
                }
            }
            catch (Exception)
            {
                // Don't know what to do on an exception
            }
        }

        /// <summary>
        /// Return the text and X,Y coordinates for the "watermark on export" feature (if the user has opted-in).
        /// Else, it returns null.
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="db"></param>
        /// <returns></returns>
        protected static AccuExport.WatermarkSpecification GetOptionalExportWatermark(UserSettings.UserSettings settings, LFDatabase db)
        {
            AccuExport.WatermarkSpecificationClass ws = null;
            // Returns null when the user has not turned on the export watermark, when the
            // connection lacks the watermark-write feature right, or when the chosen watermark
            // number is not an integer.
            bool useExport = StringUtil.IsYesTrueOrOne(settings["[SETTINGS]OptionalWatermarkUseExport"]);
            if (!useExport)
            {
                return null;
            }

            //Check if the user has the rights/licenses to watermark
            if (!db.CurrentConnection.get_HasFeatureRight(Feature_Right.FR_WATERMARK_WRITE))
            {
                return null;
            }

            int wmarkNum = -1;
            // The chosen number selects a second setting: for example, 2 reads
            // [SETTINGS]OptionalWatermark2, whose value WatermarkDefinition parses.
            if (int.TryParse(settings["[SETTINGS]OptionalWatermarkExport"], out wmarkNum))
            {
                string watermarkGetString = String.Format("[SETTINGS]OptionalWatermark{0}", wmarkNum);
                string watermarkGetResult = settings[watermarkGetString];
                try
                {
                    // If WatermarkDefinition throws, ws is still null, so no watermark is
                    // returned.
                    var watermark = new WatermarkDefinition(wmarkNum, watermarkGetResult);
                    ws = new AccuExport.WatermarkSpecificationClass();
                    ws.Text = watermark.WatermarkText;
                    ws.XPosition = watermark.HorizontalPosition;
                    ws.YPosition = watermark.VerticalPosition;
                    ws.Rotation = watermark.RotationAngle;
                    ws.Span = watermark.SpanPercentage;
                    // the default behavior is to have headers and footers but put empty strings and 0 these values
                    ws.HeaderScale = 0;
                    ws.HeaderText = "";
                    ws.FooterScale = 0;
                    ws.FooterText = "";
                }
                catch (Exception)
                {
                    // if something goes wrong, we'll just not do the watermark.
                }
            }
            return ws;
        }

        #region Handle Checksum log

        /// <summary>
        /// Builds a comma-joined list of display names, one for each flag set in typeVal, in image,
        /// edoc, attachment order. For example, IMAGE|ATTACHMENT yields the image name, a comma and
        /// the attachment name, and NONE yields an empty string.
        /// </summary>
        protected string GetWarningTypeString(InvalidChecksumType typeVal)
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
            return String.Join(",", tokens.ToArray());
        }

        protected void electronicFile_InvalidChecksum()
        {
            // A warning is logged unless the current document is the last one logged and its last
            // logged type is IMAGE. A document other than the last logged one is always logged.
            if (!Equals(m_curDocumentPath, m_lastLoggedDocumentPath) ||
                !Equals(m_lastLoggedChecksumType, InvalidChecksumType.IMAGE))
            {
                // hasInvalidChecksum is combined with true, so once set it stays true for the rest
                // of the export.
                m_status.warningCount++;
                m_status.invalidChecksumType |= InvalidChecksumType.EDOC;
                m_status.hasInvalidChecksum |= true;

                // Add this to the log
                m_checksumLog.AppendFormat(StringTable.GetString("INVALID_CHECKSUM_WARNING_LINE_FORMATTER"), m_curDocumentPath,
                    GetWarningTypeString(InvalidChecksumType.EDOC));
                // Records the path and type that the next checksum callback compares against.
                m_lastLoggedDocumentPath = m_curDocumentPath;
                m_lastLoggedChecksumType = InvalidChecksumType.EDOC;
            }
        }

        /// <summary>
        /// Trace: document A raises an IMAGE warning and is logged. A second call while
        /// m_curDocumentPath is still A finds the same path with last type IMAGE and adds nothing.
        /// A later call for document B logs again.
        /// </summary>
        protected void waExportRef_InvalidChecksum()
        {
            if (!Equals(m_curDocumentPath, m_lastLoggedDocumentPath) ||
                !Equals(m_lastLoggedChecksumType, InvalidChecksumType.IMAGE))
            {
                m_status.warningCount++;
                m_status.invalidChecksumType |= InvalidChecksumType.IMAGE;
                m_status.hasInvalidChecksum |= true;

                // Add this to the log
                m_checksumLog.AppendFormat(StringTable.GetString("INVALID_CHECKSUM_WARNING_LINE_FORMATTER"), m_curDocumentPath,
                    GetWarningTypeString(InvalidChecksumType.IMAGE));
                m_lastLoggedDocumentPath = m_curDocumentPath;
                m_lastLoggedChecksumType = InvalidChecksumType.IMAGE;
            }
        }

        protected void docExportRef_InvalidChecksum(ref bool Cancel)
        {
            // Cancel is always cleared, so an invalid checksum does not stop the export. The rest
            // matches waExportRef_InvalidChecksum.
            Cancel = false;
            if (!Equals(m_curDocumentPath, m_lastLoggedDocumentPath) ||
                !Equals(m_lastLoggedChecksumType, InvalidChecksumType.IMAGE))
            {
                m_status.warningCount++;
                m_status.invalidChecksumType |= InvalidChecksumType.IMAGE;
                m_status.hasInvalidChecksum |= true;

                // Add this to the log
                m_checksumLog.AppendFormat(StringTable.GetString("INVALID_CHECKSUM_WARNING_LINE_FORMATTER"), m_curDocumentPath,
                    GetWarningTypeString(InvalidChecksumType.IMAGE));
                m_lastLoggedDocumentPath = m_curDocumentPath;
                m_lastLoggedChecksumType = InvalidChecksumType.IMAGE;
            }
        }

        protected void pdfExporter_ChecksumMismatch(IntPtr pContext, PdfExporter91.ChecksumItemType item, ref bool bCancel)
        {
            // bCancel is cleared so the PDF export keeps going. The repeat check is the same as in
            // the other callbacks.
            bCancel = false;
            if (!Equals(m_curDocumentPath, m_lastLoggedDocumentPath) ||
                !Equals(m_lastLoggedChecksumType, InvalidChecksumType.IMAGE))
            {
                m_status.warningCount++;
                // Only image and annotation items add a flag and a log line, and an annotation is
                // recorded as ATTACHMENT. Any other item still counts as a warning but logs
                // nothing and leaves the last logged document unchanged.
                if (item == PdfExporter91.ChecksumItemType.CIT_Image)
                {
                    m_status.invalidChecksumType |= InvalidChecksumType.IMAGE;
                    // Add this to the log
                    m_checksumLog.AppendFormat(StringTable.GetString("INVALID_CHECKSUM_WARNING_LINE_FORMATTER"), m_curDocumentPath,
                        GetWarningTypeString(InvalidChecksumType.IMAGE));
                    m_lastLoggedChecksumType = InvalidChecksumType.IMAGE;
                    m_lastLoggedDocumentPath = m_curDocumentPath;
                }
                else if (item == PdfExporter91.ChecksumItemType.CIT_Annotation)
                {
                    m_status.invalidChecksumType |= InvalidChecksumType.ATTACHMENT;
                    // Add this to the log
                    m_checksumLog.AppendFormat(StringTable.GetString("INVALID_CHECKSUM_WARNING_LINE_FORMATTER"), m_curDocumentPath,
                        GetWarningTypeString(InvalidChecksumType.ATTACHMENT));
                    m_lastLoggedChecksumType = InvalidChecksumType.ATTACHMENT;
                    m_lastLoggedDocumentPath = m_curDocumentPath;
                }
            }
            // Set for every mismatch, including ones skipped by the repeat check.
            m_status.hasInvalidChecksum |= true;
        }

        #endregion
    }

    /// <summary>
    /// An ExportEntry for image type files
    /// </summary>
    public partial class ExportImageEntry : ExportEntry
    {
        /// <summary>
        /// The export function
        /// </summary>
        /// <param name="data"></param>
        override public void StartExportFunc(object data)
        {
            try
            {
                // The argument is an ArrayList with a fixed layout: database, export type, entry
                // ID strings, version number, session, output folder, per-entry page selections,
                // client locale and all pages at indexes 0 through 8, and the audit watermark at
                // index 10. A missing item or wrong type throws, and the catch turns that into
                // FAILED.
                ArrayList arr = (ArrayList)data;

                LFDatabase db = (LFDatabase)arr[0];
                ExportType et = (ExportType)arr[1];
                string[] entries = (string[])arr[2];
                int versionNum = (int)arr[3];
                HttpSessionState session = (HttpSessionState)arr[4];
                string outDir = (string)arr[5];
                List<int>[] limitedPageSelections = (List<int>[])arr[6];
                string originalClientLocale = (string)arr[7];
                List<int> allPages = (List<int>)arr[8];

                string auditWatermark = (string)arr[10];

                // The audit reason wait happens before the rights check, so a reason is requested
                // even when the export is then refused.
                if (this.NeedsAuditReason(db, Audit_Event.ACE_EVENT_PAGE_EXPORTED))
                {
                    this.WaitOnAuditReason(db);
                } 

                if (entries.Length == 1)
                {
                    if (!SecurityUtil.CalculateAllowExport(db, entries))
                    {
                        throw new Exception(StringTable.GetString("NO_EXPORT_RIGHTS_EXCEPTION"));
                    }
                    // int.Parse throws on a non-numeric ID, and the catch below turns that into
                    // FAILED.
                    int id = int.Parse(entries[0]);
                    ILFEntry en = (ILFEntry)db.GetEntryByID(id);
                    en = ExportEntry.GetReferencedEntry(en);
                    // A shortcut is followed to its target first, so both a document and a
                    // shortcut to a document pass. A folder, a shortcut to anything else, or a
                    // missing ID fails.
                    if (en == null || en.EntryType != EntryType.ETF_DOCUMENT)
                    {
                        m_status.State = ExportState.FAILED;
                        string failMsg = StringTable.GetString("SELECTED_ENTRY_NEITHER_DOCUMENT_NOR_SHORTCUT_ERROR");
                        m_status.FailMsg = failMsg;
                        // The FailMsg set above is replaced in the catch by the standardized
                        // message of this exception.
                        throw new System.Data.DataException(failMsg);
                    }

                    // With no page selections, null pages are passed on. Otherwise, the first
                    // selection belongs to the single entry.
                    var pages = limitedPageSelections == null ? null : limitedPageSelections[0];
                    LFDocument doc = (LFDocument)en;
                    ExportAsImage(doc, versionNum, session, outDir, pages, originalClientLocale, allPages, auditWatermark);
                }
            }
            catch (Exception ex)
            {
                m_status.State = ExportState.FAILED;
                m_status.FailMsg = ErrorHandler.Standardize(ex).Message;
            }
        }

        /// <summary>
        /// Given a WA_Document_Format, determines an appropriate Mime type and extension
        /// </summary>
        /// <param name="format">The format</param>
        protected void GetMimeType(WA_Document_Format format)
        {
            // Get the mime type
            m_mimeType = "application/octet-stream";
            // Get the extension
            m_extension = null;

            // Unlisted formats keep the generic octet-stream type and a null extension, and
            // CreateAuditEvent then reports that null as the format.
            switch (format)
            {
                case WA_Document_Format.DOCUMENT_FORMAT_PDF:
                    {
                        m_mimeType = "application/pdf";
                        m_extension = "pdf";
                        break;
                    }
                case WA_Document_Format.DOCUMENT_FORMAT_TIFF:
                case WA_Document_Format.DOCUMENT_FORMAT_TIFFG4:
                case WA_Document_Format.DOCUMENT_FORMAT_TIFFLZW:
                case WA_Document_Format.DOCUMENT_FORMAT_TIFFJPEG:
                    {
                        // All four TIFF variants share one MIME type and the tif extension, so the
                        // compression choice does not show in the extension.
                        m_mimeType = "image/tiff";
                        m_extension = "tif";
                        break;
                    }
                case WA_Document_Format.DOCUMENT_FORMAT_BMP:
                    {
                        m_mimeType = "image/bmp";
                        m_extension = "bmp";
                        break;
                    }
                case WA_Document_Format.DOCUMENT_FORMAT_DIB:
                    {
                        m_mimeType = "image/dib";
                        m_extension = "dib";
                        break;
                    }
                case WA_Document_Format.DOCUMENT_FORMAT_JPEG:
                    {
                        m_mimeType = "image/jpeg";
                        m_extension = "jpg";
                        break;
                    }
                case WA_Document_Format.DOCUMENT_FORMAT_GIF:
                    {
                        m_mimeType = "image/gif";
                        m_extension = "gif";
                        break;
                    }
                // Both PNG variants map to image/png.
                case WA_Document_Format.DOCUMENT_FORMAT_PNG:
                case WA_Document_Format.DOCUMENT_FORMAT_TWO_COLOR_PNG:
                    {
                        m_mimeType = "image/png";
                        m_extension = "png";
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Returns false for PDF, true for BMP, GIF, DIB, JPEG and both PNG formats, and for TIFF
        /// the inverse of multipageTiff. A false input stays false, and an unknown format keeps the
        /// passed value. For example, TIFF with multiplePages true and multipageTiff true returns
        /// false, while JPEG returns true.
        /// </summary>
        protected bool GetIsMultipage(WA_Document_Format format, bool multiplePages, bool multipageTiff)
        {
            if (multiplePages)
            {
                switch (format)
                {
                    case WA_Document_Format.DOCUMENT_FORMAT_PDF:
                        {
                            multiplePages = false;
                            break;
                        }
                    case WA_Document_Format.DOCUMENT_FORMAT_BMP:
                    case WA_Document_Format.DOCUMENT_FORMAT_GIF:
                    case WA_Document_Format.DOCUMENT_FORMAT_DIB:
                    case WA_Document_Format.DOCUMENT_FORMAT_JPEG:
                    case WA_Document_Format.DOCUMENT_FORMAT_PNG:
                    case WA_Document_Format.DOCUMENT_FORMAT_TWO_COLOR_PNG:
                        {
                            multiplePages = true;
                            break;
                        }
                    case WA_Document_Format.DOCUMENT_FORMAT_TIFF:
                    case WA_Document_Format.DOCUMENT_FORMAT_TIFFG4:
                    case WA_Document_Format.DOCUMENT_FORMAT_TIFFLZW:
                    case WA_Document_Format.DOCUMENT_FORMAT_TIFFJPEG:
                        {
                            multiplePages = !multipageTiff;
                            break;
                        }
                    default:
                        {
                            // We don't know what format the user specified
                            break;
                        }
                }
            }
            return multiplePages;
        }

    }

    /// <summary>
    /// An ExportEntry for zip image type files
    /// </summary>
    public class ExportImageZipEntry : ExportEntry
    {
        /// <summary>
        /// Gets if we need to export as a multipage file based on format
        /// </summary>
        /// <param name="format">format to be checked</param>
        /// <param name="multiplePages">if we currently have the multiple pages boolean flag set</param>
        /// <param name="multipageTiff">if we currently have the multiple page tiff boolean flag set</param>
        /// <returns></returns>
        protected bool GetIsMultipage(WA_Document_Format format, bool multiplePages, bool multipageTiff)
        {
            // Same rules as ExportImageEntry.GetIsMultipage. Keep the two copies in step so image
            // and zip exports decide the same way for each format.
            if (multiplePages)
            {
                switch (format)
                {
                    case WA_Document_Format.DOCUMENT_FORMAT_PDF:
                        {
                            multiplePages = false;
                            break;
                        }
                    case WA_Document_Format.DOCUMENT_FORMAT_BMP:
                    case WA_Document_Format.DOCUMENT_FORMAT_GIF:
                    case WA_Document_Format.DOCUMENT_FORMAT_DIB:
                    case WA_Document_Format.DOCUMENT_FORMAT_JPEG:
                    case WA_Document_Format.DOCUMENT_FORMAT_PNG:
                    case WA_Document_Format.DOCUMENT_FORMAT_TWO_COLOR_PNG:
                        {
                            multiplePages = true;
                            break;
                        }
                    case WA_Document_Format.DOCUMENT_FORMAT_TIFF:
                    case WA_Document_Format.DOCUMENT_FORMAT_TIFFG4:
                    case WA_Document_Format.DOCUMENT_FORMAT_TIFFLZW:
                    case WA_Document_Format.DOCUMENT_FORMAT_TIFFJPEG:
                        {
                            multiplePages = !multipageTiff;
                            break;
                        }
                    default:
                        {
                            // We don't know what format the user specified
                            break;
                        }
                }
            }
            return multiplePages;
        }

        /// <summary>
        /// Given a WA_Document_Format, determines an appropriate Mime type and extension
        /// </summary>
        /// <param name="format">The format</param>
        protected void GetMimeType(WA_Document_Format format)
        {
            // Get the mime type
            m_mimeType = "application/octet-stream";
            // Get the extension
            m_extension = null;

            // Same format mapping as ExportImageEntry.GetMimeType, including the octet-stream type
            // and null extension for unlisted formats.
            switch (format)
            {
                case WA_Document_Format.DOCUMENT_FORMAT_PDF:
                    {
                        m_mimeType = "application/pdf";
                        m_extension = "pdf";
                        break;
                    }
                case WA_Document_Format.DOCUMENT_FORMAT_TIFF:
                case WA_Document_Format.DOCUMENT_FORMAT_TIFFG4:
                case WA_Document_Format.DOCUMENT_FORMAT_TIFFLZW:
                case WA_Document_Format.DOCUMENT_FORMAT_TIFFJPEG:
                    {
                        m_mimeType = "image/tiff";
                        m_extension = "tif";
                        break;
                    }
                case WA_Document_Format.DOCUMENT_FORMAT_BMP:
                    {
                        m_mimeType = "image/bmp";
                        m_extension = "bmp";
                        break;
                    }
                case WA_Document_Format.DOCUMENT_FORMAT_DIB:
                    {
                        m_mimeType = "image/dib";
                        m_extension = "dib";
                        break;
                    }
                case WA_Document_Format.DOCUMENT_FORMAT_JPEG:
                    {
                        m_mimeType = "image/jpeg";
                        m_extension = "jpg";
                        break;
                    }
                case WA_Document_Format.DOCUMENT_FORMAT_GIF:
                    {
                        m_mimeType = "image/gif";
                        m_extension = "gif";
                        break;
                    }
                case WA_Document_Format.DOCUMENT_FORMAT_PNG:
                case WA_Document_Format.DOCUMENT_FORMAT_TWO_COLOR_PNG:
                    {
                        m_mimeType = "image/png";
                        m_extension = "png";
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }
    }
    #endregion
}
