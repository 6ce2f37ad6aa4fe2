/*
 * Exports the electronic files of a set of repository documents, or of chosen versions of them,
 * into one zip that becomes this export entry's file contents. StartExportFunc creates two temp
 * directories and waits for an audit reason if one is needed. It then walks the Ids and calls
 * ExportFile for each document or version. ExportFile streams the content to a uniquely named
 * file, advances m_currentFileIndex and records the path in m_filesToZip. Progress and failure go
 * into Status and are persisted with SaveState after each step, and when nothing failed the
 * collected files are zipped and handed to DataStore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Obnevio.WebAccess.Resources;
using Obnevio.RepositoryAccess;
using Obnevio.DocumentServices;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Common.Export
{


	/// <summary>
	/// Serializable, so the temp directory paths, the current document and version, and the list of
	/// files to zip are part of the object's serialized form.
	/// </summary>
	[Serializable]
	public class ExportElectronicFileZipEntry : ExportEntry
	{


        /// <summary>
        /// Temporary directory for storing current document being exported.
        /// Deleted at the end of this export entry (when it is completed, canceled, or has failed).
        /// </summary>
        private string m_tempFilesDir;
        /// <summary>
        /// Temporary directory for storing zip file during export.
        /// </summary>
        private string m_tempZipDir;

        /// <summary>
        /// Document being processed; ExportFile reads its Name to build the output file name.
        /// </summary>
        private DocumentInfo m_currentDoc;
        /// <summary>
        /// Version being exported; it stays null when no VersionNumbers are given, and ExportFile
        /// then uses the plain document name without a revision number.
        /// </summary>
        private DocumentVersion m_currentVersion;

        /// <summary>
        /// Full paths of the files written by ExportFile, in order; its count decides whether a zip
        /// is built and whether the result is named Documents.zip or Document.zip.
        /// </summary>
        private List<string> m_filesToZip = new List<string>();

        #region Constructors

        public ExportElectronicFileZipEntry(WARepository repo, Token token)
            : base(repo, token)
		{
		}

        #endregion

        #region Main Export Function

        protected override void StartExportFunc(SingleExportEntryArgs arguments)
        {
            // The worker task is pinged once per document in both loops below and is disposed
            // after the finally cleanup has run.
            using (WAWorkerTask task = new WAWorkerTask("ExportElectronicFileZipEntry", m_aspSessionId, Token, 30))
            {

                try
                {

                    int approach = (int)arguments.ExportType;
                    string[] Ids = arguments.Ids;
                    WARepository repo = arguments.WARepository;
                    var pages = arguments.Pages;
                    string watermark = arguments.Watermark;


                    // Both directory names include the session and the token, so concurrent
                    // exports get separate folders; each loop iteration pings them in
                    // TempFileManager to keep them tracked while the export runs.
                    this.m_tempFilesDir = Path.Combine(WAConfigHelper.GetTempDirectoryPath(), "Exports", "edocZipContents_" + repo.SafeSessionID + "_" + Token);
                    Directory.CreateDirectory(this.m_tempFilesDir);
                    TempFileManager.AddPath(this.m_tempFilesDir);

                    this.m_tempZipDir = Path.Combine(WAConfigHelper.GetTempDirectoryPath(), "Exports", "edocZipFile_" + repo.SafeSessionID + "_" + Token);
                    Directory.CreateDirectory(this.m_tempZipDir);
                    TempFileManager.AddPath(this.m_tempZipDir);
                    SaveState();

                    // If the repository requires a reason for export auditing, block here until
                    // one is supplied, before any file is read.
                    bool needAuditReason = NeedsAuditReason(repo, AuditClasses.Export, Obnevio.RepositoryAccess.Audit.AuditEventType.ExportEdoc);
                    if (needAuditReason)
                    {
                        WaitOnAuditReason(repo);
                    }

                    // Audit events are written only when successful Export events are in the audit
                    // mask.
                    bool auditingOn = repo.SessionAdapter.SuccessAuditMask.HasFlag(AuditClasses.Export);

                    // A cancel that arrives during the audit wait ends the entry as FAILED before
                    // any file work.
                    if (IsCanceled()) { Status.State = ExportState.FAILED; SaveState(); return; }

                    Status.Completion = 0;
                    Status.State = ExportState.EXPORTING;
                    SaveState();

                    // Without version numbers each Id yields one file, so the total is Ids.Length.
                    if (VersionNumbers == null)
                    {
                        //not exporting revisions
                        this.m_numFiles = Ids.Length;
                        for (int i = 0; i < Ids.Length; i++)
                        {
                            TempFileManager.PingPath(this.m_tempFilesDir);
                            TempFileManager.PingPath(this.m_tempZipDir);

                            if (IsCanceled()) { Status.State = ExportState.FAILED; SaveState(); return; }
                            task.PingTask();
                            // Whole-file progress in integer percent: with 4 files and 1 done it
                            // is 25.
                            Status.Completion = 100 * this.m_currentFileIndex / this.m_numFiles;
                            SaveState();

                            // A non-numeric Id, or an entry that does not cast to DocumentInfo,
                            // throws here, and the catch below marks the export FAILED.
                            Obnevio.RepositoryAccess.EntryInfo eInf = ExportEntry.GetReferencedEntry(Entry.GetEntryInfo(int.Parse(Ids[i]), repo.Session));
                            this.m_currentDoc = (DocumentInfo)eInf;

                            this.m_curEntryPath = eInf.Path;

                            // Documents with no electronic file count as processed but write
                            // nothing, so they are absent from the zip and get no audit event.
                            if (m_currentDoc.ElecDocumentSize == 0)
                            {
                                this.m_currentFileIndex++;
                            }
                            else
                            {

                                //call export function
                                ExportFile(m_currentDoc, m_currentDoc.Extension);
                                // A failure inside ExportFile stops the loop, and the zipping step
                                // below is then skipped.
                                if (Status.State == ExportState.FAILED)
                                    break;

                                //create audit event
                                if (auditingOn)
                                {
                                    CreateExportAuditEvent(repo, m_currentDoc);
                                }
                            }
                        }
                    }
                    else //exporting revisions, must call ExportFile for each DocumentVersion
                    {

                        // With versions, every Id contributes one file per requested version
                        // number.
                        this.m_numFiles = Ids.Length * VersionNumbers.Length;

                        for (int i = 0; i < Ids.Length; i++)
                        {
                            TempFileManager.PingPath(this.m_tempFilesDir);
                            TempFileManager.PingPath(this.m_tempZipDir);

                            if (IsCanceled()) { Status.State = ExportState.FAILED; SaveState(); return; }
                            task.PingTask();
                            Status.Completion = 100 * (this.m_currentFileIndex) / this.m_numFiles;
                            SaveState();

                            Obnevio.RepositoryAccess.EntryInfo eInf = ExportEntry.GetReferencedEntry(Entry.GetEntryInfo(int.Parse(Ids[i]), repo.Session));
                            this.m_currentDoc = (DocumentInfo)eInf;
                            this.m_curEntryPath = eInf.Path;
                            this.m_curEntryId = eInf.Id;

                            // History is keyed by version number; a requested number that is
                            // missing from a document's history makes the lookup below throw
                            // KeyNotFoundException, which the outer catch turns into a FAILED
                            // export.
                            Dictionary<int, DocumentVersion> versionList = this.m_currentDoc.GetVersionHistory().Select(v => (DocumentVersion)v).ToDictionary(v => v.Version);

                            foreach (int versionNum in VersionNumbers)
                            {
                                this.m_currentVersion = versionList[versionNum];

                                ExportFile(m_currentVersion, m_currentVersion.Extension);
                                if (Status.State == ExportState.FAILED)
                                    break;
                            }
                            // One audit event per document, written only after all of its
                            // requested versions exported.
                            if (Status.State != ExportState.FAILED)
                            {
                                if (auditingOn)
                                {
                                    CreateExportAuditEvent(repo, m_currentDoc);
                                }
                            }
                        }
                    }
                    // Final completion reaches 100 when every file, including documents with no
                    // electronic file, has been counted.
                    Status.Completion = 100 * this.m_currentFileIndex / this.m_numFiles;
                    SaveState();

                    if (Status.State != ExportState.FAILED)
                    {
                        //zip up the contents of the temp dir
                        string zipFilePath = string.Empty;
                        // A zip is built only when at least one file was written; otherwise
                        // zipFilePath stays empty.
                        if (this.m_filesToZip.Count > 0)
                        {
                            zipFilePath = Path.Combine(m_tempZipDir, "Documents.zip");
                            ZipUtil.ZipFiles(m_filesToZip, zipFilePath, null);
                        }

                        this.m_name = this.m_filesToZip.Count > 1 ? "Documents.zip" : "Document.zip";
                        this.Extension = "zip";
                        this.MimeType = "application/zip";
                        this.DataStore.SetFileContents(this, zipFilePath);
                        Status.State = ExportState.EXPORTED;
                        SaveState();
                    }//end if (Status.State != ExportState.FAILED) {

                    return;
                }
                catch (Exception e)
                {
                    // Any exception from setup, lookups or zipping is logged and recorded as a
                    // FAILED state with a standardized message.
                    Logger.LogInformationalException(e);
                    this.Status.State = ExportState.FAILED;
                    this.Status.FailMsg = ErrorHandler.Standardize(e).Message;
                    SaveState();
                    return;
                }
                finally
                {
                    //clean up leftover files/directories
                    try
                    {
                        // Runs on success, failure and cancel. Only the contents directory is
                        // deleted and unregistered; m_tempZipDir, which holds the zip given to
                        // DataStore, stays registered. Each step has its own try, so a failed
                        // delete still lets RemovePath run.
                        if (!string.IsNullOrEmpty(this.m_tempFilesDir) && System.IO.Directory.Exists(this.m_tempFilesDir))
                        {
                            System.IO.Directory.Delete(this.m_tempFilesDir, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogInformationalException(ex);
                    }
                    try
                    {
                        TempFileManager.RemovePath(this.m_tempFilesDir);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogInformationalException(ex);
                    }
                }
            }
		}

        #endregion

        /// <summary>
        /// Writes one document's or version's electronic file into m_tempFilesDir. On success it
        /// advances m_currentFileIndex and adds the path to m_filesToZip. On a read or write error
        /// it sets Status to FAILED and returns without doing either, and both callers check for
        /// this to stop looping.
        /// </summary>
        private void ExportFile(IDocumentContents doc, string extension)
        {
            string cleanedName = StringUtil.RemoveIllegalFileNameChar(this.m_currentDoc.Name);
            // Versions are named with the DOC_NAME_AND_REV_FORMATTER string, given the cleaned
            // name and the version number, and the extension is applied afterwards.
            string fileName = StringUtil.ChangeExtension(m_currentVersion == null ? cleanedName
                : string.Format(StringTable.GetString("DOC_NAME_AND_REV_FORMATTER"), cleanedName, m_currentVersion.Version),
                extension);
            string filePath = Path.Combine(this.m_tempFilesDir, fileName);

            string baseFileName = Path.GetFileNameWithoutExtension(fileName);
            string extensionRemoved = Path.GetExtension(fileName);
            this.Extension = extensionRemoved;
            int i = 2;
            // Name collisions get a numbered suffix: if Report.pdf exists it tries Report (2).pdf,
            // then Report (3).pdf, and so on.
            while (System.IO.File.Exists(filePath))
            {
                string newFilename = string.Format("{0} ({1}){2}", baseFileName, i++, extensionRemoved);
                filePath = Path.Combine(this.m_tempFilesDir, newFilename);
            }

            using (FileStream outStream = File.Create(filePath))
            {
                string checksum;
                
                    using (ObnevioReadStream contents = (ObnevioReadStream)doc.ReadEdoc(out checksum))
                {
                    long contentSize = contents.Length;
                    // A negative stream Length is replaced by the size from the document
                    // statistics, which is used only for progress.
                    if (contents.Length < 0)
                    {
                        contentSize = doc.GetStatistics().ElecDocumentSize;
                    }

                    try
                    {

                        byte[] bytes = new byte[262144]; // 256 KB buffer
                        int bytesRead = 0;
                        long totalRead = 0;
                        // The copy also stops if Status becomes FAILED while it runs.
                        while ((bytesRead = contents.Read(bytes, 0, bytes.Length)) > 0 && this.Status.State != ExportState.FAILED)
                        {
                            outStream.Write(bytes, 0, bytesRead);
                            totalRead += bytesRead;

                            // Progress blends whole files done with the fraction of the current
                            // file: with 4 files, 1 done and half of the second read, (1 + 0.5) *
                            // 100 / 4 = 37.5, which Convert.ToInt32 rounds to 38.
                            Status.Completion = System.Convert.ToInt32((this.m_currentFileIndex + ((double)totalRead) / contentSize) * 100 / this.m_numFiles);
                            SaveState();
                        }

                        SaveState();
                    }
                    catch (Exception ex)
                    {
                        this.Status.State = ExportState.FAILED;
                        this.Status.FailMsg = ErrorHandler.Standardize(ex).Message;
                        SaveState();
                        return;
                    }

                    // Checksums are compared only after the whole stream has been read and closed.
                    contents.Close();

                    // Display Invalid checksum result
                    if (!string.IsNullOrEmpty(contents.StoredChecksum) && 
                        !string.Equals(contents.StoredChecksum, contents.ComputedChecksum))
                    {
                        // A mismatch raises the invalid-checksum event but does not fail the
                        // export, and the file is still added to the zip.
                        this.electronicFile_InvalidChecksum(this, new ChecksumMismatchEventArgs());
                    }
                }
            }

            this.m_currentFileIndex++;

            this.m_filesToZip.Add(filePath);
            SaveState();
        }
	}
}
