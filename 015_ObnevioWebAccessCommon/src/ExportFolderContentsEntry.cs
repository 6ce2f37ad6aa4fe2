/*
 * Builds one zip archive from the documents under the selected repository folders and reports
 * progress and outcome through the inherited status object. StartExportFunc checks audit and
 * export rights, adds up the document counts of all selected folders, then walks each folder with
 * ExportFolderContents, which sends every child to the document or subfolder handlers. The
 * document handlers write images, searchable text and electronic files into a temporary directory
 * tree and return the paths they wrote. Those paths are then zipped under names relative to that
 * tree. The document total must be set before the walk, because ExportDocumentContents divides by
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.SessionState;
using ICSharpCode.SharpZipLib.Zip;

using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Security;
using LFSO91Lib;
using com.obnevio;
using Web.Util;
using Lf.WebAccess.Administration;


namespace Obnevio.WebAccess.Common
{
    public class ExportFolderContentsEntry : ExportEntry
    {
        /// <summary>
        /// Number of documents in all selected folders, taken from folder statistics before
        /// anything is written, and used as the divisor for the completion percentage.
        /// </summary>
        private int m_totalItemCount;
        /// <summary>
        /// Documents handled so far. ExportDocumentContents adds one per document, whether or not
        /// it wrote any file for it.
        /// </summary>
        private int m_curIndexCnt;

        /// <summary>
        /// Export the contents of the selected folders to a zip file
        /// </summary>
        /// <param name="data">array list holding the database, the folder ids, the export path and the session</param>
        public override void StartExportFunc(Object data)
        {
            #region Exception Handling
            // Any exception that reaches the catch below marks the export FAILED with a
            // standardized message and is not rethrown, so callers learn the outcome only from the
            // status.
            try
            {
                Status.State = ExportState.EXPORTING;

                // The caller must pack the list in exactly this order: database, string array of
                // entry ids, base export directory, session. A wrong type throws an
                // InvalidCastException, which the catch below turns into a failed status.
                ArrayList dataArr = (ArrayList)data;
                LFDatabase db = (LFDatabase)dataArr[0];
                string[] entryIdArr = (String[])dataArr[1];
                string filePath = (String)dataArr[2];
                HttpSessionState session = (HttpSessionState)dataArr[3];

                // aggregate audit reason if required
                if (NeedsAuditReason(db, Audit_Event.EE_AE_Export))
                    WaitOnAuditReason(db);

                m_status.State = ExportState.EXPORTING;
                // Rights are checked before any directory is created, so a refusal leaves nothing
                // on disk.
                if (!SecurityUtil.CalculateAllowExport(db, entryIdArr))
                {
                    throw new System.Exception(StringTable.GetString("NO_EXPORT_RIGHTS_EXCEPTION"));
                }

                #region Create folder to store exported files
                //create a new directory to export the files the user wants to export
                string exportedFilesPath = Path.Combine(filePath, Path.GetRandomFileName());
                // A random subdirectory name lets separate exports under the same base path build
                // their trees apart from each other.
                Directory.CreateDirectory(exportedFilesPath);
                #endregion


                #region Retrieve the folders the user selected to export
                // Retrieve and put the folders and all its descendants to its corresponding XML elements.
                m_totalItemCount = 0;
                m_curIndexCnt = 0;

                List<string> curFilePathList = new List<string>();
                // This first pass only counts documents. It has to finish before the second pass
                // starts, because the progress calculation during the walk divides by the full
                // total.
                for (int i = 0; i < entryIdArr.Length; i++)
                {
                    // Int32.Parse throws on an id that is not numeric, and the cast assumes that
                    // every selected id is a folder.
                    ILFFolder curFolder = (ILFFolder)db.GetEntryByID(Int32.Parse(entryIdArr[i]));
                    LFFolderStats curFolderStats = (LFFolderStats)curFolder.Stats[true];
                    m_totalItemCount += curFolderStats.NumberOfDocuments;
                }

                for (int i = 0; i < entryIdArr.Length; i++)
                {
                    ILFFolder curFolder = (ILFFolder)db.GetEntryByID(Int32.Parse(entryIdArr[i]));
                    // Each selected folder becomes a top-level directory named after its sanitized
                    // name, so two selected folders whose sanitized names match share one
                    // directory.
                    string curDocPath = Path.Combine(exportedFilesPath, StringUtil.RemoveIllegalFileNameChar(curFolder.Name));
                    Directory.CreateDirectory(curDocPath);
                    curFilePathList.AddRange(ExportFolderContents(curFolder, curDocPath, session));
                }
                #endregion


                #region Zip the selected contents
                // Zip the directory and the folder contents that needs to be exported
                string strZipPath = Path.Combine(filePath, Path.GetRandomFileName());
                // The archive gets its own random name in the base directory, next to the export
                // tree rather than inside it.
                FileStream newFs = File.Create(strZipPath);
                ZipOutputStream zipOutput = new ZipOutputStream(newFs);
                // SharpZipLib levels run from 0 (store only) to 9 (best compression), so 5 is a
                // middle setting.
                zipOutput.SetLevel(5);

                // Passed by reference to every GetSanitizedZipName call, so any change that method
                // makes carries over to later entries.
                int entryNum = 0;
                foreach (string file in curFilePathList)
                {
                    // Set up that entry name as a relative path from the selected folders.
                    string entryName = file.Replace(exportedFilesPath + "\\", "");
                    // The prefix removal makes names relative. For example, with exportedFilesPath
                    // C:\t\ab, the file C:\t\ab\Reports\Q1.pdf becomes Reports\Q1.pdf, and an
                    // empty folder path C:\t\ab\Empty/ becomes Empty/.
                    string entryNameNoPath = Path.GetFileName(entryName);
                    string sanitizedZipEntryNameNoPath = Util.StringUtil.GetSanitizedZipName(entryNameNoPath, ref entryNum);

                    // When sanitizing changed the file name, the relative directory part is put
                    // back in front of it so that the entry stays in its folder.
                    if (!String.Equals(sanitizedZipEntryNameNoPath, Path.GetFileName(entryName))) //we need to re-create the relative path to the file because it was sanitized.
                        entryName = Path.Combine(Path.GetDirectoryName(entryName), sanitizedZipEntryNameNoPath);

                    ZipEntry curEntry = new ZipEntry(entryName);
                    // Entries are stamped with the export time, not with any time taken from the
                    // repository.
                    curEntry.DateTime = DateTime.Now;
                    zipOutput.PutNextEntry(curEntry);

                    // folder entries are just names ending with "/", so only write data for actual files
                    if (!entryName.EndsWith("/"))
                    {
                        // The whole file is read into memory before it is written to the zip
                        // stream.
                        byte[] tempBuf = File.ReadAllBytes(file);
                        zipOutput.Write(tempBuf, 0, tempBuf.Length);
                    }
                }

                //Write END record to zip file.
                zipOutput.Finish();
                // Finish writes the zip central directory. Without it the archive cannot be read,
                // so it must come before the streams are closed.
                zipOutput.Close();
                newFs.Close();
                #endregion


                #region Set file params and write log
                // Zip file (perhaps still containing document checksum error summaries
                m_name = "ExportedFolderContents.zip";
                // The fixed name "ExportedFolderContents.zip" is what these fields describe, while
                // the bytes live at the random strZipPath.
                m_extension = "zip";
                m_mimeType = "application/zip";
                m_filePath = strZipPath;

                // Write log file containing any electronic file checksum errors we encountered, linked to status object for access
                if ((int)m_status.invalidChecksumType != 0)
                {
                    // The log is written only when a checksum error was flagged on the status
                    // during the walk.
                    byte[] tokBytes = new byte[4];
                    using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                    {
                        rng.GetBytes(tokBytes);
                    }
                    // Masking with int.MaxValue clears the sign bit, so the token falls between 0
                    // and 2147483647. For example, bytes that read as -5 (0xFFFFFFFB) become
                    // 2147483643.
                    int tok = BitConverter.ToInt32(tokBytes, 0) & int.MaxValue;
                    // The log path is derived from the session id and the token, and the token is
                    // then stored on the status so that the log can be found again.
                    string logFile = Path.Combine(filePath, StringUtil.GetLogPathByToken(session.SessionID, tok.ToString()));
                    File.WriteAllText(logFile, m_checksumLog.ToString());
                    // After this, a FAILED state that a document step set earlier is kept, so a
                    // finished zip can still come with a failed status.
                    m_status.LogToken = tok;
                }

                // Set export status as complete
                if (m_status.State != ExportState.FAILED)
                    m_status.State = ExportState.EXPORTED;
                #endregion
            }
            #endregion

            #region Error Handling
            catch (Exception ex)
            {
                m_status.State = ExportState.FAILED;
                m_status.FailMsg = Util.ErrorHandler.Standardize(ex).Message;
            }
            #endregion
        }


        /// <summary>
        /// populate the export folder with its contents
        /// </summary>
        /// <param name="folder">folder to export</param>
        /// <param name="exportFolderLoc">folder location to export to</param>
        private List<String> ExportFolderContents(ILFFolder folder, String exportFolderLoc, HttpSessionState session)
        {
            // Returns every file path written for this folder and its descendants, or the folder's
            // own path with a trailing slash when nothing was written.
            List<String> resultPathList = new List<string>();

            ILFCollection folderChildren = folder.GetChildren();
            // The repository collection is indexed from 1, so the loop runs from 1 through Count
            // inclusive.
            for (int i = 1; i <= folderChildren.Count; i++)
            {
                ILFEntry curEntry = (ILFEntry)folderChildren[i];

                #region Export shortcuts only
                // The entry type is tested by independent checks, and entries of any other type
                // add nothing to the result.
                if (curEntry.EntryType == Entry_Type.ShortcutType)
                {
                    List<string> shortcutResult = ExportShortcutContents(curEntry as LFShortcut, exportFolderLoc, session);
                    resultPathList.AddRange(shortcutResult);
                }
                #endregion

                #region Export documents only
                if (curEntry.EntryType == Entry_Type.DocumentType)
                {
                    List<string> documentResult = ExportDocumentContents(curEntry as LFDocument, exportFolderLoc, session);
                    resultPathList.AddRange(documentResult);
                }
                #endregion

                #region Export folder only
                if (curEntry.EntryType == Entry_Type.Volume || curEntry.EntryType == Entry_Type.FolderType)
                {
                    // Subfolders use sanitized names. When a directory with that name already
                    // exists, the two subfolders write into the same directory.
                    string folderPath = Path.Combine(exportFolderLoc, StringUtil.RemoveIllegalFileNameChar(curEntry.Name));
                    if (!Directory.Exists(folderPath)) Directory.CreateDirectory(folderPath);

                    // Recursion depth follows the nesting depth of the folder tree.
                    List<string> folderResult = ExportFolderContents(curEntry as ILFFolder, folderPath, session);
                    resultPathList.AddRange(folderResult);
                }
                #endregion
            }

            //If there is no entry in a folder, its path would still be added to archive.
            if (resultPathList.Count == 0)
            {
                // The path is marked with "/" so that the zip loop writes a directory entry with
                // no data. This also covers folders whose children all produced no files.
                string folderPath = exportFolderLoc;
                if (!folderPath.EndsWith("/")) folderPath += "/";

                resultPathList.Add(folderPath);
            }


            return resultPathList;
        }


        private List<String> ExportShortcutContents(LFShortcut sc, String exportSCLoc, HttpSessionState session)
        {
            return new List<string>();
        }


        /// <summary>
        /// Export the images, the text and the electronic file of the document to the location
        /// </summary>
        /// <param name="doc">document that we want to export</param>
        /// <param name="exportDocLoc">where we want to export to</param>
        private List<String> ExportDocumentContents(LFDocument doc, String exportDocLoc, HttpSessionState session)
        {
            List<String> resultPathList = new List<string>();

            // The current document's name and path are stored on the instance before its parts are
            // exported, so the shared state describes this document while it is processed.
            m_curDocumentName = doc.Name;
            m_curDocumentPath = doc.FullPath;

            // Each part is exported only if the document has it. A document with no images, text
            // or electronic file returns an empty list but still counts toward progress.
            if (doc.PageStats.ImageCount > 0)
                resultPathList.AddRange(ExportDocumentImages(doc, exportDocLoc, session));
            if (doc.PageStats.TextCount > 0)
                resultPathList.AddRange(ExportDocumentTextFile(doc, exportDocLoc, session));
            if (doc.ElectFile.FileInfo.Size > 0)
                resultPathList.AddRange(ExportDocumentElectFile(doc, exportDocLoc, session));
            m_curIndexCnt++;
            // Integer arithmetic, with the multiplication done first. For example, 3 of 8
            // documents gives 300 / 8 = 37.
            Status.Completion = 100 * m_curIndexCnt / m_totalItemCount;

            return resultPathList;
        }

        /// <summary>
        /// Returns multiplePages unchanged when it is false. When it is true, PDF gives false, the
        /// TIFF variants give the inverse of multipageTiff, the single-image raster formats give
        /// true, and any other format keeps true. For example, TIFF with multipageTiff true gives
        /// false.
        /// </summary>
        protected bool GetIsMultipage(WA_Document_Format format, bool multiplePages, bool multipageTiff)
        {
            bool toReturn = multiplePages;
            if (toReturn)
            {
                switch (format)
                {
                    case WA_Document_Format.DOCUMENT_FORMAT_PDF:
                        toReturn = false;
                        break;
                    case WA_Document_Format.DOCUMENT_FORMAT_TIFF:
                    case WA_Document_Format.DOCUMENT_FORMAT_TIFFG4:
                    case WA_Document_Format.DOCUMENT_FORMAT_TIFFLZW:
                    case WA_Document_Format.DOCUMENT_FORMAT_TIFFJPEG:
                        toReturn = !multipageTiff;
                        break;
                    case WA_Document_Format.DOCUMENT_FORMAT_PNG:
                    case WA_Document_Format.DOCUMENT_FORMAT_TWO_COLOR_PNG:
                    case WA_Document_Format.DOCUMENT_FORMAT_DIB:
                    case WA_Document_Format.DOCUMENT_FORMAT_JPEG:
                    case WA_Document_Format.DOCUMENT_FORMAT_GIF:
                    case WA_Document_Format.DOCUMENT_FORMAT_BMP:
                        toReturn = true;
                        break;
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Maps a format to its file extension without the dot. Formats not listed give an empty
        /// string.
        /// </summary>
        protected string GetExtension(WA_Document_Format format)
        {
            string toReturn = string.Empty;
            switch (format)
            {
                case WA_Document_Format.DOCUMENT_FORMAT_PDF:
                    toReturn = "pdf";
                    break;
                case WA_Document_Format.DOCUMENT_FORMAT_TIFF:
                case WA_Document_Format.DOCUMENT_FORMAT_TIFFG4:
                case WA_Document_Format.DOCUMENT_FORMAT_TIFFLZW:
                case WA_Document_Format.DOCUMENT_FORMAT_TIFFJPEG:
                    toReturn = "tif";
                    break;
                case WA_Document_Format.DOCUMENT_FORMAT_BMP:
                    toReturn = "bmp";
                    break;
                case WA_Document_Format.DOCUMENT_FORMAT_DIB:
                    toReturn = "dib";
                    break;
                case WA_Document_Format.DOCUMENT_FORMAT_GIF:
                    toReturn = "gif";
                    break;
                case WA_Document_Format.DOCUMENT_FORMAT_PNG:
                case WA_Document_Format.DOCUMENT_FORMAT_TWO_COLOR_PNG:
                    toReturn = "png";
                    break;
                case WA_Document_Format.DOCUMENT_FORMAT_JPEG:
                    toReturn = "jpg";
                    break;
            }
            return toReturn;
        }


        /// <summary>
        /// Export the electronic file attached to a document
        /// </summary>
        /// <param name="doc">the document holding the electronic file we are exporting</param>
        /// <param name="exportImgLoc">the location we are exporting to</param>
        private List<String> ExportDocumentElectFile(LFDocument doc, String exportImgLoc, HttpSessionState session)
        {
            // Electronic files are read in chunks of up to 64 KB.
            int bufferSize = 65536;

            List<String> resultPathList = new List<string>();
            ILFElectFile curElectFile = doc.ElectFile;

            try
            {
                // The empty check applies only when the file has an extension or a MIME type. In
                // that case an empty file marks the whole export FAILED and returns no path, while
                // the folder walk goes on.
                if ((curElectFile.Extension != "" || curElectFile.MimeType != ""))
                {
                    if (curElectFile.IsEmpty)
                    {
                        Status.State = ExportState.FAILED;
                        return resultPathList;
                    }
                }

                //Add file extension if the electfile has one
                String curImagePath = Path.Combine(exportImgLoc, StringUtil.RemoveIllegalFileNameChar(doc.Name));
                // The extension is added only when the unsanitized document name does not already
                // end with it. For example, "Report" with pdf becomes "Report.pdf", and
                // "Report.pdf" stays as it is.
                if (!String.IsNullOrEmpty(curElectFile.Extension) && !doc.Name.EndsWith("." + curElectFile.Extension))
                    curImagePath += "." + curElectFile.Extension;

                //Avoid overwrite existing files with the same name.
                int count = 1;
                // Colliding names follow this pattern. The first collision gives "Name (suffix)",
                // then "Name (suffix)(2)", "Name (suffix)(3)" and so on, and these names always
                // get the extension when one exists.
                string format = StringUtil.RemoveIllegalFileNameChar(doc.Name) + " (" + StringTable.GetString("ELECTFILE_SUFFIX") + "){0}";
                while (File.Exists(curImagePath))
                {
                    string tmp = String.Format("({0})", count.ToString());
                    string mydocName = String.Format(format, count > 1 ? tmp : "");

                    count++;
                    curImagePath = Path.Combine(exportImgLoc, mydocName);
                    if (!String.IsNullOrEmpty(curElectFile.Extension))
                        curImagePath += "." + curElectFile.Extension;
                }

                #region Write the file stream to a file
                //stream the file to the temporary folder
                LFElectFileReadStream curStream = curElectFile.ReadStream;
                long dataLength = curStream.DataLength;
                long dataReadCount = 0;
                int curBufferSize = 0;
                // The file is created before the try, and closing the BinaryWriter in the finally
                // block also closes this stream.
                FileStream fs = File.Create(curImagePath);
                BinaryWriter writer = new BinaryWriter(fs);
                try
                {
                    curStream.Open();
                    // The loop runs until DataLength bytes have been counted, reading up to 64 KB
                    // per call, or until a read returns nothing.
                    while (dataReadCount < dataLength)
                    {
                        // ReadData returns an object that is cast to a byte array, and a
                        // zero-length result ends the loop early.
                        byte[] curData = (byte[])curStream.ReadData(bufferSize);

                        curBufferSize = curData.Length;
                        if (curBufferSize == 0)
                            break;

                        writer.Write(curData);
                        writer.Flush();
                        dataReadCount += curBufferSize;
                    }
                }
                catch (Exception ex)
                {
                    // A read failure leaves the partly written file on disk, but its path is not
                    // returned, so it is left out of the zip.
                    Status.State = ExportState.FAILED;
                    Status.FailMsg = Util.ErrorHandler.Standardize(ex).Message;
                    return resultPathList;
                }
                finally
                {
                    curStream.Close();
                    writer.Close();
                }
                #endregion

                // The checksum comparison happens after the stream is closed and only when a
                // stored checksum exists. A mismatch is recorded, but the file is still included.
                String storedChecksum = curStream.StoredChecksum;
                if (!String.IsNullOrEmpty(storedChecksum) && !String.Equals(storedChecksum, curStream.ComputedChecksum))
                {
                    electronicFile_InvalidChecksum();
                }

                // An audit event is written only when the connection audits the electronic-file
                // event class.
                bool auditEvent = doc.Database.CurrentConnection.get_IsEventClassAudited(Audit_Event_Class.eFile);
                if (auditEvent)
                {
                    CreateAuditEvent(doc);
                }

                resultPathList.Add(curImagePath);

                return resultPathList;
            }
            catch (Exception ex)
            {
                // Errors before or after streaming, such as when creating the file, also mark the
                // export FAILED, return what was collected and let the walk continue.
                Status.State = ExportState.FAILED;
                Status.FailMsg = Util.ErrorHandler.Standardize(ex).Message;
                return resultPathList;
            }
        }

        /// <summary>
        /// Export the searchable text of the document to the location
        /// </summary>
        /// <param name="doc">the document contains the text (searchable text) we are exporting</param>
        /// <param name="exportImgLoc">the location to copy to</param>
        private List<String> ExportDocumentTextFile(LFDocument doc, String exportImgLoc, HttpSessionState session)
        {
            List<String> resultPathList = new List<string>();

            LFDatabase db = doc.Database;
            LFDocumentPages pages = doc.Pages;
            // This exception is not caught here. It goes up through the folder walk to
            // StartExportFunc and ends the whole export.
            if (pages == null)
            {
                throw new System.Data.DataException(StringTable.GetString("NO_TEXT_DATA_AVAILABLE_FOR_EXPORT"));
            }

            // Without a session, the settings come from the parameterless session lookup.
            WebAccessSession wa = session == null ? WebAccessSession.GetSessionObject() : WebAccessSession.GetSessionObject(session);
            UserSettings.UserSettings userSettings = wa.ConnectionManager.GetUserSettings(db, wa);
            // Each flag is on unless its setting is exactly "0", so a missing (null) setting
            // counts as on.
            bool isUnicode = !string.Equals(userSettings["[SETTINGS]ExportTextUnicode"], "0");
            bool redactText = !string.Equals(userSettings["[SETTINGS]ExportTextRedactText"], "0");
            bool singleTextFile = !string.Equals(userSettings["[SETTINGS]ExportTextSingleFile"], "0");
            bool lineBreaks = !string.Equals(userSettings["[SETTINGS]ExportTextLineBreaks"], "0");
            string redactChar = userSettings["[SETTINGS]ExportTextRedactChar"];
            if (string.IsNullOrEmpty(redactChar)) { redactChar = "X"; }
            string pagePrefix = userSettings["[SETTINGS]ExportImagePagePrefix"];
            // Only a missing prefix falls back to the default, so an empty prefix stays empty.
            if (pagePrefix == null) { pagePrefix = StringTable.GetString("ExportImagePagePrefix_DEFAULT"); }
            int pageLen = 4; // default
            string pageLenStr = userSettings["[SETTINGS]ExportImagePageNumberLength"];
            if (pageLenStr != null)
            {
                // TryParse sets pageLen to 0 when the setting is not a valid number.
                int.TryParse(pageLenStr, out pageLen);
            }

            StringBuilder combinedText = new StringBuilder();
            string docName = StringUtil.RemoveIllegalFileNameChar(doc.Name);
            foreach (LFPage page in pages)
            {
                // Only the first character of the redaction setting is used.
                string pageText = GetPageText(page, redactText, redactChar[0]);
                // A page with empty text, including one whose text failed to load, produces no
                // file and no separator.
                if (pageText.Length > 0)
                {
                    if (singleTextFile)
                    {
                        if (lineBreaks)
                        {
                            combinedText.Append(pageText);
                            combinedText.Append((char)12); // safe form feed character for line page breaks
                        }
                        else
                        {
                            combinedText.AppendLine(pageText);
                        }
                    }
                    else
                    {
                        // separate page txt files in this doc
                        string pageNum = page.PageNum.ToString();
                        int lenDiff = pageLen - pageNum.Length;
                        if (lenDiff > 0) { pageNum.PadLeft(lenDiff, ' '); }
                        // For example, document "Invoice" with prefix "_p" and page number string
                        // "12" gives "Invoice_p12.txt".
                        string fileName = docName + pagePrefix + pageNum + ".txt";
                        string pageFilePath = Path.Combine(exportImgLoc, fileName);
                        // A document of the same sanitised name in this folder wrote this page
                        // already: this one takes the next free " (2)", " (3)", ... name.
                        for (int n = 2; File.Exists(pageFilePath); n++)
                            pageFilePath = Path.Combine(exportImgLoc, docName + pagePrefix + pageNum + " (" + n + ").txt");
                        // The file is created empty and then reopened for appending. Per-page
                        // files use UTF-16 or ASCII, and ASCII writes characters outside its range
                        // as '?'.
                        FileStream newfs = File.Create(pageFilePath);
                        newfs.Close();
                        StreamWriter NACExportWriter = new StreamWriter(pageFilePath, true, (isUnicode ? System.Text.Encoding.Unicode : System.Text.Encoding.ASCII));
                        NACExportWriter.Write(pageText);
                        NACExportWriter.Close();
                        resultPathList.Add(pageFilePath);
                    }
                }
            }

            if (singleTextFile)
            {
                // The combined file uses the system default encoding when Unicode is off, unlike
                // the ASCII used for per-page files. It is written even when no page had text,
                // which gives an empty file.
                System.Text.Encoding encoding = isUnicode ? Encoding.Unicode : Encoding.Default;
                Byte[] outputBytes = encoding.GetBytes(combinedText.ToString());
                string docTxtName = docName + ".txt";
                string docTxtPath = Path.Combine(exportImgLoc, docTxtName);
                // A document of the same sanitised name in this folder wrote its text already:
                // this one takes the next free "Name (2).txt", "Name (3).txt", ... name.
                for (int n = 2; File.Exists(docTxtPath); n++)
                    docTxtPath = Path.Combine(exportImgLoc, docName + " (" + n + ").txt");
                FileStream fs = File.OpenWrite(docTxtPath);
                fs.Write(outputBytes, 0, outputBytes.Length);
                fs.Close();
                resultPathList.Add(docTxtPath);
            }

            // The text export is audited under the same event-class check as electronic files.
            bool auditEvent = db.CurrentConnection.get_IsEventClassAudited(Audit_Event_Class.eFile);
            if (auditEvent)
            {
                CreateAuditEvent(doc);
            }

            return resultPathList;
        }

        /// <summary>
        /// Returns the page text, with text annotations overwritten when redact is set. Returns an
        /// empty string when the page has no text or when any step throws.
        /// </summary>
        private static string GetPageText(LFPage page, bool redact, char redactionChar)
        {
            string ret = "";
            try
            {
                ILFText pageText = page.Text;
                if (pageText != null)
                {
                    string text = pageText.Text;
                    int len = text.Length;
                    if (len > 0)
                    {
                        if (redact)
                        {
                            // Only text annotations are counted, and they are fetched by 1-based
                            // index.
                            int count = page.get_AnnotationCount(Annotation_Type.AnnoText);
                            if (count > 0)
                            {
                                char redChar = 'X';
                                char nonRedChar = ' ';
                                // A null character ('\0') means no character was given, so 'X' is
                                // kept.
                                if (redactionChar > 0) { redChar = redactionChar; }
                                char[] modText = text.ToCharArray();
                                for (int i = 1; i <= count; i++)
                                {
                                    ILFLinkedAnnotation a = (ILFLinkedAnnotation)page.get_Annotation(Annotation_Type.AnnoText, i);
                                    int annoStart = a.Start;
                                    int annoEnd = a.End;
                                    // An annotation is applied only when it ends after 0, starts
                                    // before its end and starts inside the text.
                                    if (annoEnd > 0 && annoStart < annoEnd && annoStart < len)
                                    {
                                        // Annotations with color 0 are filled with the redaction
                                        // character, and all other colors are blanked with spaces.
                                        char cToUse = a.Color == 0 ? redChar : nonRedChar;
                                        // An end past the text is clamped to len. For example,
                                        // with len 10 and end 12, characters up to index 9 are
                                        // replaced.
                                        int annoEndTrunc = annoEnd < len ? annoEnd : len;
                                        for (int j = annoStart; j < annoEndTrunc; j++)
                                        {
                                            modText[j] = cToUse;
                                        }
                                    }
                                }
                                text = new string(modText);
                            }
                        }
                    }
                    ret = text;
                }
            }
            catch (Exception)
            {
                // no text - no error
            }
            return ret;
        }
    }
}
