/*
 * Exports or prints the electronic file of one selected document into a local temporary file that
 * is then handed to the data store, reporting progress and outcome through Status and SaveState.
 * StartExportFunc runs the whole job inside a worker task: it saves a starting state, waits for an
 * audit reason when one is required, and checks cancelation, print or export rights, the entry
 * type after resolving a referenced entry, and the volume's EdrsContent right. It then picks
 * either a requested version's contents or the document's current contents and passes them to
 * ExportAsElectFile, which copies the stream in chunks, records checksum mismatches, audits and
 * stores the file. When the ids hold anything other than exactly one id, nothing is exported and
 * no final state is saved. Failures are not rethrown; they set the state to FAILED with a
 * standardized message and save it.
 */
using System;
using System.IO;
using System.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Audit;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Export
{
    /// <summary>
    /// An export entry for received document.
    /// </summary>
    [Serializable]
    public class ExportElectronicFileEntry : ExportEntry
    {
        /// <summary>
        /// Creates a new export entry for received document (electronic file).
        /// </summary>
        /// <param name="repo">The repository accessor.</param>
        /// <param name="token">The export token.</param>
        public ExportElectronicFileEntry(WARepository repo, Token token) : base(repo, token) { }

        /// <summary>
        /// Starts exporting or printing the electronic file of the selected document.
        /// </summary>
        /// <param name="arguments">Arguments for starting an export thread.</param>
        protected override void StartExportFunc(SingleExportEntryArgs arguments)
        {
            // The worker task wraps every step, including the copy in ExportAsElectFile, where it
            // is pinged, and is disposed on every return path.
            using (var workerTask = new WAWorkerTask(nameof(ExportElectronicFileEntry), m_aspSessionId, Token, 30))
            {
                try
                {
                    ExportType exportType = arguments.ExportType;
                    string[] ids = arguments.Ids;
                    var repo = arguments.WARepository;
                    var pages = arguments.Pages;
                    string watermark = arguments.Watermark;

                    // Save state as export starting.
                    SaveState();

                    // The audit event type follows Printing, so a print job asks about
                    // print-contents auditing and an export job about export-contents auditing.
                    if (NeedsAuditReason(repo, AuditClasses.OTHER, (Printing) ? Obnevio.RepositoryAccess.Audit.AuditEventType.PRINT_DOCUMENT_CONTENTS : Obnevio.RepositoryAccess.Audit.AuditEventType.EXPORT_DOCUMENT_CONTENTS))
                    {
                        WaitOnAuditReason(repo);
                    }

                    // Checked after any wait for an audit reason, so a cancel made during that
                    // wait stops the job before rights are checked.
                    if (IsCanceled())
                    {
                        Status.State = ExportState.FAILED;
                        SaveState();
                        return;
                    }

                    // Export a single item
                    if (ids.Length == 1)
                    {
                        // A missing print or export right throws, and the outer catch turns the
                        // exception into a FAILED state with its message.
                        if (Printing)
                        {
                            // Print.
                            if (!Security.SecurityUtil.CalculateAllowPrint(repo, ids))
                            {
                                throw new Exception(StringTable.GetString("NO_PRINT_RIGHTS_EXCEPTION"));
                            }
                        }
                        else
                        {
                            if (!Security.SecurityUtil.CalculateAllowExport(repo, ids))
                            {
                                // Export
                                throw new Exception(StringTable.GetString("NO_EXPORT_RIGHTS_EXCEPTION"));
                            }
                        }
                        // int.Parse throws on a non-numeric id, which also ends as FAILED; a null
                        // resolved entry or one that is not a document fails with its own message.
                        EntryInfo entryInfo = Entry.GetEntryInfo(int.Parse(ids[0]), repo.Session);
                        entryInfo = GetReferencedEntry(entryInfo);
                        if (entryInfo is null || entryInfo.EntryType != EntryType.Document)
                        {
                            Status.State = ExportState.FAILED;
                            string failMsg = StringTable.GetString("SELECTED_ENTRY_NEITHER_DOCUMENT_NOR_SHORTCUT_ERROR");
                            Status.FailMsg = failMsg;
                            SaveState();
                            return;
                        }

                        DocumentInfo doc = (DocumentInfo)entryInfo;
                        // The document's volume must grant every flag in VolumeRights.EdrsContent,
                        // otherwise the export fails with a permission message.
                        var edrsRights = Volume.GetInfo(doc.VolumeName, repo.Session).GetEffectiveRights();
                        if (!EnumHelper.HasAll(edrsRights, VolumeRights.EdrsContent))
                        {
                            Status.State = ExportState.FAILED;
                            string failMsg = StringTable.GetString("PERMISSION_DENIED_9013_ERROR");
                            Status.FailMsg = failMsg;
                            SaveState();
                            return;
                        }

                        // This will be null if the document is not controlled.
                        DocumentVersion docVersionContents = null;
                        if (doc.IsUnderVersionControl && VersionNumbers != null && VersionNumbers.Length != 0)
                        {
                            // Only the first requested version number is used; First throws when
                            // no version matches, and the catch reports that as FAILED.
                            docVersionContents = (DocumentVersion)doc.GetVersionHistory().Where(ver => ver.Version == VersionNumbers[0]).First();
                        }

                        // With no version chosen, both the contents and the extension fall back to
                        // the document itself.
                        ExportAsElectFile(doc, (IDocumentContents)docVersionContents ?? doc, docVersionContents?.Extension ?? doc.Extension, Token, workerTask, repo);
                    }
                }
                catch (Exception ex)
                {
                    Status.State = ExportState.FAILED;
                    Status.FailMsg = ErrorHandler.Standardize(ex).Message;
                    SaveState();
                }
            }
        }

        /// <summary>
        /// Exports image as electronic file.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="contents">The document version/document contents to export.</param>
        /// <param name="extension">Extension of this document.</param>
        /// <param name="token">The token for this exporter.</param>
        /// <param name="workerTask"></param>
        /// <param name="repo"></param>
        private void ExportAsElectFile(DocumentInfo doc, IDocumentContents contents, string extension, Token token, WAWorkerTask workerTask, WARepository repo)
        {
            // This state is only persisted by the first SaveState during or after the copy.
            Status.State = ExportState.EXPORTING;
            try
            {
#pragma warning disable IDE0017 // Simplify object initialization
                if (IsCanceled())
                {
                    Status.State = ExportState.FAILED;
                    SaveState();
                    return;
                }
                workerTask.PingTask();

                m_name = doc.Name;
                Extension = extension;

                // Try to make a normal name for documents w/o title but have extension.
                if (m_name == "." + Extension)
                {
                    // For example, a document named ".pdf" whose extension is "pdf" gets the
                    // localized untitled name instead of a bare extension.
                    m_name = Obnevio.WebAccess.Resources.StringTable.GetString("UNTITLED");
                }

                // Step I: Reetrieve the image from LFServer
                string localTempFilePath = TempFileManager.GetLocalTempFilePath();

                string contentType;

                string storedChecksum;
                string computedChecksum;

                // The temporary file is closed in the finally block before it is deleted or handed
                // to the data store.
                FileStream fs = File.Create(localTempFilePath);
                try
                {
                    using (ObnevioReadStream dataStream = (ObnevioReadStream)contents.ReadEdoc(out contentType))
                    {

                        MimeType = contentType;

                        bool knownContentLen = true;
                        // The expected size comes from the stream length, else the document
                        // statistics, else an assumed 2,097,152 bytes.
                        long totalToRead = dataStream.Length;
                        if (totalToRead <= 0)
                        {
                            // load the content if needed.
                            totalToRead = doc.GetStatistics().ElecDocumentSize;
                        }
                        if (totalToRead <= 0)
                        {
                            knownContentLen = false;
                            totalToRead = 2097152; // Assume some reasonable default size.
                        }

                        try
                        {
                            byte[] buffer = new byte[262144];
                            int read = 0;
                            long totalRead = 0;
                            // Copying stops at the end of the stream or as soon as the state is
                            // FAILED.
                            while ((read = dataStream.Read(buffer, 0, buffer.Length)) > 0 && (Status.State != ExportState.FAILED))
                            {
                                fs.Write(buffer, 0, read);
                                totalRead += read;
                                if (!knownContentLen)
                                {
                                    // With an unknown length the target grows with each read so
                                    // the percentage stays below 100; for example, a first
                                    // 262,144-byte read makes the target 2,359,296 and the
                                    // completion 11.
                                    totalToRead += read;
                                }

                                // With a known length of 1,000,000 bytes, the first 262,144-byte
                                // chunk gives 26.2144, which converts to 26.
                                Status.Completion = Convert.ToInt32((totalRead * 100.0) / totalToRead);
                                SaveState();
                            }
                            Status.Completion = 100;
                        }
                        catch (Exception ex)
                        {
                            Status.State = ExportState.FAILED;
                            Status.FailMsg = ErrorHandler.Standardize(ex).Message;
                        }
                        // Saved after both a finished copy and a failed one, so the failure
                        // message is persisted before returning.
                        SaveState();
                        dataStream.Close();

                        storedChecksum = dataStream.StoredChecksum;
                        computedChecksum = dataStream.ComputedChecksum;

                    }
                }
                finally
                {
                    if (fs != null)
                        fs.Dispose();
                }

                // A failed copy leaves no temporary file behind and skips checksum handling,
                // auditing and storing.
                if (Status.State == ExportState.FAILED)
                {
                    File.Delete(localTempFilePath);
                    return;
                }

                // The checksum is only judged when a stored checksum exists; the comparison is
                // ordinal and case-sensitive, and the EDOC flag is added alongside any already
                // set.
                if (!string.IsNullOrEmpty(storedChecksum))
                {
                    Status.invalidChecksumType |= InvalidChecksumType.EDOC;
                    Status.hasInvalidChecksum = !string.Equals(storedChecksum, computedChecksum);
                }

                // A success audit event is written only when the session's success audit mask
                // includes the OTHER class.
                if (doc.Session.SuccessAuditMask.HasFlag(AuditClasses.OTHER))
                {
                    CreateExportAuditEvent(repo, doc);
                }

                // The file is stored before EXPORTED is saved, so the saved state shows EXPORTED
                // only once the contents are available.
                DataStore.SetFileContents(this, localTempFilePath);

                Status.State = ExportState.EXPORTED;
                SaveState();
#pragma warning restore IDE0017 // Simplify object initialization
            }
            catch (Exception ex)
            {
                // Any unexpected error is logged and then reported as FAILED with a standardized
                // message.
                Logger.LogInformationalException(ex);
                Status.State = ExportState.FAILED;
                Status.FailMsg = ErrorHandler.Standardize(ex).Message;
                SaveState();
            }
        }
    }
}
