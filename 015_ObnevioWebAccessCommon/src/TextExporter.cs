/*
 * Exports the text layer of a repository document, or of one of its versions, either as one merged
 * text stream or as one text file per page. Each export path looks up the user settings for the
 * document's database through the web session. Those settings choose the encoding, redaction, page
 * separator, per-page file naming and whether pages are merged. When the page stats count fewer
 * than two text pages the output is merged, unless multi-page mode is forced. GetPageText supplies
 * each page's text, with redacted ranges masked, to all three export methods.
 * FillDocumentTextStream hands its streams to a FillTextStream callback, GetDocumentTextStream
 * returns a stream that may open a zip built in a temporary folder, and GetTextStreamLength
 * measures the merged text without returning it.
 */
namespace Obnevio.WebAccess.Common
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;
    using LFSO91Lib;
    using System.IO;
    using System.Data;
    using System.Threading;
    using ICSharpCode.SharpZipLib;
    using ICSharpCode.SharpZipLib.Zip;
    using Obnevio.WebAccess.Common.Util;
    using Obnevio.WebAccess.Common.UserSettings;
    using System.Security.Authentication;
    using System.Web.SessionState;

    public static class TextExporter
    {
        #region fields
        /// <summary>
        /// Callback that receives each finished export stream with the name to attach it under. In
        /// multi-file mode FillDocumentTextStream calls it once per page file; in merge mode it
        /// calls it once, with the document name.
        /// </summary>
        public delegate void FillTextStream(Stream stream, string attachmentName);
        #endregion

        #region private methods

        /// <summary>
        /// Returns true when StringUtil.IsNoFalseOrZero rejects the ExportTextSingleFile value, or
        /// when fewer than two pages carry text. A null session state makes it use the
        /// parameterless session lookup.
        /// </summary>
        private static bool GetIsTextFile(ILFDocumentPageStats pageStats, System.Web.SessionState.HttpSessionState sessionState)
        {
            WebAccessSession session;
            if (sessionState == null)
            {
                session = WebAccessSession.GetSessionObject();
            }
            else
            {
                session = WebAccessSession.GetSessionObject(sessionState);
            }
            UserSettings.UserSettings userSettings = session.ConnectionManager.GetUserSettings(pageStats.Database);
            // Example: a document whose stats show one text page returns true whatever the setting
            // is, so its export is a plain .txt.
            return !StringUtil.IsNoFalseOrZero(userSettings["[SETTINGS]ExportTextSingleFile"]) || pageStats.TextCount < 2;
        }

        private static string GetDocumentTextExtension(ILFDocumentPageStats pageStats)
        {
            // Passes no session state, so the parameterless session lookup decides; a single text
            // file maps to "txt" and anything else to "zip".
            return GetIsTextFile(pageStats, null) ? "txt" : "zip";
        }
        #endregion

        #region public static methods

        /// <summary>
        /// Gets the appropriate extension for the document text attachment.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <returns> The extension for the document text attachment.</returns>
        public static string GetDocumentTextExtension(LFDocument doc)
        {
            return GetDocumentTextExtension(doc.PageStats);
        }

        /// <summary>
        /// Gets the appropriate extension for the document text attachment.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <returns> The extension for the document text attachment.</returns>
        public static string GetDocumentTextExtension(ILFDocumentVersion version)
        {
            // Uses the version's own page stats, so a version with one text page gets "txt" even
            // when the current document has many.
            return GetDocumentTextExtension(version.PageStats);
        }

        /// <summary>
        /// Returns a Boolean indicating whether the text export would be a
        /// single txt file or a group of .txt files inside a zip file.
        /// </summary>
        /// <param name="doc">The LFDocument being examined.</param>
        /// <returns>True if a text export would be a single txt file or a zip
        /// file.
        ///    <para>False if a text export would be a group of .txt files
        /// inside a zip file.</para></returns>
        public static bool GetIsTextFile(LFDocument doc, System.Web.SessionState.HttpSessionState sessionState)
        {
            // A document without a pages collection reports false straight away, without reading
            // the session or the settings.
            if (doc.Pages == null)
                return false;

            return GetIsTextFile(doc.PageStats, sessionState);
        }

        /// <summary>
        /// Returns a Boolean indicating whether the text export would be a
        /// single txt file or a group of .txt files inside a zip file.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <param name="sessionState">The session state.</param>
        /// <returns>True if a text export would be a single txt file or a zip
        /// file.
        /// <para>False if a text export would be a group of .txt files
        /// inside a zip file.</para></returns>
        public static bool GetIsTextFile(ILFDocumentVersion version, System.Web.SessionState.HttpSessionState sessionState)
        {
            // Same early exit as the document overload, applied to the version's pages.
            if (version.Pages == null)
                return false;
            return GetIsTextFile(version.PageStats, sessionState);
        }

        /// <summary>
        /// Handles the FillTextStream fill action based on the desired text document export.
        /// </summary>
        /// <param name="doc">The document to export.</param>
        /// <param name="pages">The page numbers to export.</param>
        /// <param name="fillTextStream">The action to take when to create the text stream.</param>
        /// <param name="sessionState">The session state.</param>
        public static void FillDocumentTextStream(LFDocument doc, List<int> pages, FillTextStream fillTextStream, HttpSessionState sessionState, bool forceMultiPageMode, int verNum)
        {
            // Every failure, including the DataException thrown for missing pages, is caught and
            // only logged at Debug level. The caller gets no exception, and the callback may have
            // received some page streams or none.
            try
            {
                Stream stream = null;
                LFDatabase docDB = doc.Database;
                LFDocumentPages docPages = null;
                LFDocumentVersion version;
                ILFDocumentPageStats pageStats;
                // A positive verNum selects that entry of the version history and exports its
                // pages and stats; zero or a negative value exports the current document.
                if (verNum > 0)
                {
                    version = doc.VersionControlInfo.VersionHistory[verNum];
                    docPages = version.Pages;
                    pageStats = version.PageStats;
                }
                else
                {
                    docPages = doc.Pages;
                    pageStats = doc.PageStats;
                }

                if (docPages == null)
                {
                    throw new DataException(WebAccess.Resources.StringTable.GetString("NO_TEXT_DATA_AVAILABLE_FOR_EXPORT"));
                }

                WebAccessSession session;
                if (sessionState == null)
                {
                    session = WebAccessSession.GetSessionObject();
                }
                else
                {
                    session = WebAccessSession.GetSessionObject(sessionState);
                }
                UserSettings.UserSettings userSettings = session.ConnectionManager.GetUserSettings(docDB);

                // Each switch is on unless its setting is exactly "0", so a missing (null) setting
                // counts as on.
                bool exportUnicode = !string.Equals(userSettings["[SETTINGS]ExportTextUnicode"], "0");
                bool redact = !string.Equals(userSettings["[SETTINGS]ExportTextRedactText"], "0");
                // forceMultiPageMode turns merging off here and also blocks the
                // fewer-than-two-pages override below.
                bool isSingleTextFile = !string.Equals(userSettings["[SETTINGS]ExportTextSingleFile"], "0") && !forceMultiPageMode;
                bool singleFilePageBreaks = !string.Equals(userSettings["[SETTINGS]ExportTextLineBreaks"], "0");
                string redactionCharUserInput = userSettings["[SETTINGS]ExportTextRedactChar"];
                // A missing or empty setting falls back to "X". The first character of the setting
                // is used later.
                if (string.IsNullOrEmpty(redactionCharUserInput))
                {
                    redactionCharUserInput = "X";
                }

                string multiFilePagePrefix = userSettings["[SETTINGS]ExportImagePagePrefix"];
                // Only a null setting falls back to the default prefix; an empty setting is kept
                // and gives file names with no prefix.
                if (null == multiFilePagePrefix)
                {
                    multiFilePagePrefix = WebAccess.Resources.StringTable.GetString("ExportImagePagePrefix_DEFAULT");
                }

                // Starts at 4; a non-numeric setting makes int.TryParse leave 0 in
                // fileNumberLength. The value only feeds toPad below.
                int fileNumberLength = 4;
                string pageNumberLengthSetting = userSettings["[SETTINGS]ExportImagePageNumberLength"];
                if (null != pageNumberLengthSetting)
                {
                    int.TryParse(pageNumberLengthSetting, out fileNumberLength);
                }

                // The text-page count here comes from the stats of the pages being exported, so a
                // version's own stats are used when a version is exported.
                if (pageStats.TextCount < 2 && !forceMultiPageMode)
                {
                    isSingleTextFile = true;
                }

                // The builder exists only in merge mode, because multi-file mode sends each page
                // to the callback as soon as it is read.
                StringBuilder pageText = isSingleTextFile ? new StringBuilder() : null;
                string documentName = StringUtil.RemoveIllegalFileNameChar(doc.Name);
                if (verNum > 0) // get correct doc name
                {
                    // StringUtil.GetNameWithVersion works the version number into the already
                    // sanitized name.
                    documentName = StringUtil.GetNameWithVersion(documentName, verNum);
                }
                foreach (LFPage page in docPages)
                {
                    // A null pages list exports every page; otherwise only pages whose PageNum is
                    // listed, taken in the order the pages collection yields them rather than the
                    // list's order.
                    if (pages == null || pages.Contains(page.PageNum))
                    {
                        // Only the first character of the redaction setting is used; for example,
                        // a setting of "#*" masks with '#'.
                        string curPageText = GetPageText(page, redact, redactionCharUserInput[0]);

                        // A page with no text, or one whose text could not be read (GetPageText
                        // returns an empty string then), is skipped entirely, so it adds no
                        // separator and no file.
                        if (0 < curPageText.Length)
                        {
                            if (isSingleTextFile)
                            {
                                // With page breaks on, each page is followed by a form feed;
                                // otherwise each page ends with Environment.NewLine. Example:
                                // pages "A" and "B" give "A\fB\f", or "A" newline "B" newline.
                                if (singleFilePageBreaks)
                                {
                                    pageText.Append(curPageText);
                                    pageText.Append('\f');
                                }
                                else
                                {
                                    pageText.AppendLine(curPageText);
                                }
                            }
                            else
                            {
                                string pageNum = page.PageNum.ToString();
                                int toPad = fileNumberLength - pageNum.Length;
                                if (toPad > 0)
                                {
                                    pageNum.PadLeft(toPad, ' ');
                                }

                                // Example: name Report, prefix _p and page 12 give Report_p12.txt.
                                string sFilename = documentName + multiFilePagePrefix + pageNum + ".txt";

                                // Encoding.Unicode.GetBytes yields UTF-16 little-endian with no
                                // byte-order mark; the other branch uses the system default code
                                // page.
                                if (exportUnicode)
                                {
                                    stream = new MemoryStream(Encoding.Unicode.GetBytes(curPageText));
                                }
                                else
                                {
                                    stream = new MemoryStream(Encoding.Default.GetBytes(curPageText));
                                }
                                // Each page gets a fresh MemoryStream; this method never closes
                                // the streams it passes to the callback.
                                fillTextStream(stream, sFilename);
                            }
                        }
                    }
                }

                // In merge mode the callback runs once after the loop, even when no page had text;
                // in that case the stream is empty.
                if (isSingleTextFile)
                {
                    if (exportUnicode)
                    {
                        stream = new MemoryStream(Encoding.Unicode.GetBytes(pageText.ToString()));
                    }
                    else
                    {
                        stream = new MemoryStream(Encoding.Default.GetBytes(pageText.ToString()));
                    }
                    fillTextStream(stream, documentName);
                }
            }
            catch (ThreadAbortException)
            {
                // ignore this exception - it is thrown when the user navigates away from the export page
            }
            catch (DataException ex)
            {
                Logger.LogMessage(Logger.LogLevel.Debug, "Exporting as Text failed");
                Logger.LogMessage(Logger.LogLevel.Debug, "{0} {1}", ex.Message, ex.Source);
            }
            catch (Exception ex)
            {
                Logger.LogMessage(Logger.LogLevel.Debug, "Exporting as Text failed");
                Logger.LogMessage(Logger.LogLevel.Debug, "{0} {1}", ex.Message, ex.Source);
            }
        }

        /// <summary>
        /// Gets the document text stream.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="curZipFilePath">The Zip file path.</param>
        /// <param name="sessionState">The session state.</param>
        /// <returns>Steram containing the document text</returns>
        public static Stream GetDocumentTextStream(LFDocument doc, ref string curZipFilePath, List<int> pages, HttpSessionState sessionState)
        {
            // The raw document name is passed on, so this path does not strip illegal file-name
            // characters from the file or zip names.
            return GetDocumentTextStream(doc.Name, doc.Pages, doc.PageStats, ref curZipFilePath, pages, sessionState);
        }

        /// <summary>
        /// Gets the text stream.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <param name="curZipFilePath">The Zip file path.</param>
        /// <param name="pages">The page numbers to export.</param>
        /// <param name="sessionState">The session state.</param>
        /// <returns>Stream containing the text</returns>
        public static Stream GetDocumentTextStream(ILFDocumentVersion version, ref string curZipFilePath, List<int> pages, HttpSessionState sessionState)
        {
            ILFDocument doc = version.VersionHistory.VersionControlInfo.Document;
            // The export name is the sanitized document name combined with the version number
            // through the DOC_NAME_AND_REV_FORMATTER string.
            string docName = string.Format(WebAccess.Resources.StringTable.GetString("DOC_NAME_AND_REV_FORMATTER"), StringUtil.RemoveIllegalFileNameChar(doc.Name), version.VersionNumber);
            return GetDocumentTextStream(docName, version.Pages, version.PageStats, ref curZipFilePath, pages, sessionState);
        }

        /// <summary>
        /// Core of the stream export. In merge mode it returns a MemoryStream of the text and sets
        /// curZipFilePath to empty. Otherwise it writes one file per page into a new temporary
        /// folder, zips them, returns a read stream on the zip and leaves the zip's path in
        /// curZipFilePath. This method does not delete the folder, the page files or the zip.
        /// </summary>
        private static Stream GetDocumentTextStream(string documentName, ILFDocumentPages docPages, ILFDocumentPageStats pageStats, ref string curZipFilePath, List<int> pages, HttpSessionState sessionState)
        {
            Stream stream = null;
            // Caught failures are logged and leave stream null. A ThreadAbortException is rethrown
            // by the runtime at the end of its catch block, so in that case nothing is returned.
            try
            {
                LFDatabase docDB = docPages.Database;
                if (docPages == null)
                {
                    throw new DataException(WebAccess.Resources.StringTable.GetString("NO_TEXT_DATA_AVAILABLE_FOR_EXPORT"));
                }
                WebAccessSession session;
                if (sessionState == null)
                {
                    session = WebAccessSession.GetSessionObject();
                }
                else
                {
                    session = WebAccessSession.GetSessionObject(sessionState);
                }
                UserSettings.UserSettings userSettings = session.ConnectionManager.GetUserSettings(docDB);

                bool exportUnicode = !string.Equals(userSettings["[SETTINGS]ExportTextUnicode"], "0");
                bool redact = !string.Equals(userSettings["[SETTINGS]ExportTextRedactText"], "0");
                // Unlike FillDocumentTextStream there is no force flag: merging follows the
                // setting, and is forced when fewer than two pages have text.
                bool isSingleTextFile = !string.Equals(userSettings["[SETTINGS]ExportTextSingleFile"], "0");
                bool singleFilePageBreaks = !string.Equals(userSettings["[SETTINGS]ExportTextLineBreaks"], "0");
                string redactionCharUserInput = userSettings["[SETTINGS]ExportTextRedactChar"];
                if (string.IsNullOrEmpty(redactionCharUserInput))
                {
                    redactionCharUserInput = "X";
                }

                string multiFilePagePrefix = userSettings["[SETTINGS]ExportImagePagePrefix"];
                if (null == multiFilePagePrefix)
                {
                    multiFilePagePrefix = WebAccess.Resources.StringTable.GetString("ExportImagePagePrefix_DEFAULT");
                }

                int fileNumberLength = 4;
                string pageNumberLengthSetting = userSettings["[SETTINGS]ExportImagePageNumberLength"];
                if (null != pageNumberLengthSetting)
                {
                    int.TryParse(pageNumberLengthSetting, out fileNumberLength);
                }

                if (pageStats.TextCount < 2)
                {
                    isSingleTextFile = true;
                }

                StringBuilder pageText = isSingleTextFile ? new StringBuilder() : null;
                // Only one of the builder and the file list exists, depending on the mode, and
                // each later use is guarded by the same flag.
                ArrayList pageFiles = isSingleTextFile ? null : new System.Collections.ArrayList();

                // Get a temporary zip file path if this isn't a single text file.
                if (isSingleTextFile)
                {
                    // Clearing the path tells the caller that no zip was produced.
                    curZipFilePath = string.Empty;
                }
                else
                {
                    // A path supplied by the caller is the starting directory; otherwise the
                    // configured temp directory is. Random names are then nested until an unused
                    // directory is found, for example Temp\ab12cd34.xyz, so when the start
                    // directory exists each export gets a fresh folder.
                    if (string.IsNullOrEmpty(curZipFilePath))
                        curZipFilePath = Configuration.GetTempDirectoryPath();

                    // Keep trying until we get a unique filename
                    while (Directory.Exists(curZipFilePath))
                        curZipFilePath = Path.Combine(curZipFilePath, Path.GetRandomFileName());

                    // CreateDirectory creates the whole nested path in one call.
                    Directory.CreateDirectory(curZipFilePath);
                }

                foreach (LFPage page in docPages)
                {
                    if (pages == null || pages.Contains(page.PageNum))
                    {
                        string curPageText = GetPageText(page, redact, redactionCharUserInput[0]);

                        if (0 < curPageText.Length)
                        {
                            if (isSingleTextFile)
                            {
                                if (singleFilePageBreaks)
                                {
                                    pageText.Append(curPageText);
                                    pageText.Append('\f');
                                }
                                else
                                {
                                    pageText.AppendLine(curPageText);
                                }
                            }
                            else
                            {
                                string pageNum = page.PageNum.ToString();
                                int toPad = fileNumberLength - pageNum.Length;
                                if (toPad > 0)
                                {
                                    pageNum.PadLeft(toPad, ' ');
                                }

                                // Create a temporary file and write the page text to save on
                                // memory storage.
                                string sFilename = documentName + multiFilePagePrefix + pageNum + ".txt";
                                string tempFileName = Path.Combine(curZipFilePath, sFilename);
                                // Each page goes to its own file so the text is not held in
                                // memory. File.Create followed by Close leaves an empty file,
                                // which the StreamWriter then opens in append mode; non-Unicode
                                // page files are written as ASCII.
                                FileStream tempFileStream = File.Create(tempFileName);
                                tempFileStream.Close();
                                // Write text out to file
                                StreamWriter tempOut = new StreamWriter(tempFileName, true,
                                    exportUnicode ? Encoding.Unicode : Encoding.ASCII);
                                tempOut.Write(curPageText);
                                tempOut.Close();

                                // Add the file name into the list for later cellection at zip time
                                pageFiles.Add(tempFileName);
                            }
                        }
                    }
                }

                if (!isSingleTextFile)
                {
                    // The zip sits in the same temporary folder, named after the document, and
                    // from here on curZipFilePath points at the zip file rather than the folder.
                    curZipFilePath = Path.Combine(curZipFilePath, documentName + ".zip");

                    FileStream fileStream = File.Create(curZipFilePath);
                    ZipOutputStream zipStream = new ZipOutputStream(fileStream);
                    // Use medium compression level = 5
                    zipStream.SetLevel(5);

                    // Passed by reference to StringUtil.GetSanitizedZipName for every entry,
                    // together with the full temp path of the page file.
                    int nZipFileCounter = 0;
                    foreach (string sAnnFile in pageFiles)
                    {
                        FileStream pageFileStream = File.OpenRead(sAnnFile);
                        // Each page file is read whole into a buffer sized by its length, then
                        // written as one entry stamped with the current time.
                        byte[] buffer = new byte[pageFileStream.Length];
                        pageFileStream.Read(buffer, 0, buffer.Length);

                        ZipEntry zEntry = new ZipEntry(StringUtil.GetSanitizedZipName(sAnnFile, ref nZipFileCounter));
                        zEntry.DateTime = DateTime.Now;
                        zEntry.Size = pageFileStream.Length;
                        pageFileStream.Close();
                        zipStream.PutNextEntry(zEntry);
                        zipStream.Write(buffer, 0, buffer.Length);
                    }

                    // Finish completes the archive before the streams close, and the zip must be
                    // complete before it is reopened for reading below.
                    zipStream.Finish();
                    zipStream.Close();
                    fileStream.Close();
                }

                if (isSingleTextFile)
                {
                    if (exportUnicode)
                    {
                        // For a document with no text this stream is empty, not null.
                        stream = new MemoryStream(Encoding.Unicode.GetBytes(pageText.ToString()));
                    }
                    else
                    {
                        stream = new MemoryStream(Encoding.Default.GetBytes(pageText.ToString()));
                    }
                }
                else
                {
                    // Get the zip file stream
                    stream = File.OpenRead(curZipFilePath);
                }
            }
            catch (ThreadAbortException)
            {
                // ignore this exception - it is thrown when the user navigates away from the export page
            }
            catch (DataException ex)
            {
                Logger.LogMessage(Logger.LogLevel.Debug, "Exporting as Text failed");
                Logger.LogMessage(Logger.LogLevel.Debug, "{0} {1}", ex.Message, ex.Source);
            }
            catch (Exception ex)
            {
                Logger.LogMessage(Logger.LogLevel.Debug, "Exporting as Text failed");
                Logger.LogMessage(Logger.LogLevel.Debug, "{0} {1}", ex.Message, ex.Source);
            }

            return stream;
        }

        /// <summary>
        /// Gets the document text stream.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="curZipFilePath">The Zip file path.</param>
        /// <param name="sessionState">The session state.</param>
        /// <returns>Steram containing the document text</returns>
        public static Stream GetDocumentTextStream(LFDocument doc, ref string curZipFilePath, HttpSessionState sessionState)
        {
            return GetDocumentTextStream(doc, ref curZipFilePath, null, sessionState);
        }

        /// <summary>
        /// Gets the length of the document text stream.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <returns>The length of the document text stream</returns>
        public static long GetTextStreamLength(LFDocument doc)
        {
            return GetTextStreamLength(doc, null);
        }

        /// <summary>
        /// Gets the length of the document text stream.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="pages">The pages.</param>
        /// <returns>The length of the document text stream</returns>
        public static long GetTextStreamLength(LFDocument doc, List<int> pages)
        {
            // Rebuilds the merged text the same way the merge export does and returns its encoded
            // byte count. It always assumes merge mode and ignores ExportTextSingleFile, and it
            // uses the parameterless session lookup. It returns 0 when the document has no pages
            // or when a failure is caught.
            long streamLength = 0;
            try
            {
                LFDatabase docDB = doc.Database;
                LFDocumentPages docPages = doc.Pages;
                if (docPages == null)
                {
                    return streamLength;
                }
                WebAccessSession session = WebAccessSession.GetSessionObject();
                UserSettings.UserSettings userSettings = session.ConnectionManager.GetUserSettings(docDB);

                bool exportUnicode = !string.Equals(userSettings["[SETTINGS]ExportTextUnicode"], "0");
                bool redact = !string.Equals(userSettings["[SETTINGS]ExportTextRedactText"], "0");
                bool singleFilePageBreaks = !string.Equals(userSettings["[SETTINGS]ExportTextLineBreaks"], "0");
                string redactionCharUserInput = userSettings["[SETTINGS]ExportTextRedactChar"];
                if (string.IsNullOrEmpty(redactionCharUserInput))
                {
                    redactionCharUserInput = "X";
                }

                // documentName is computed but takes no part in the measured length.
                StringBuilder pageText = new StringBuilder();
                string documentName = StringUtil.RemoveIllegalFileNameChar(doc.Name);

                foreach (LFPage page in docPages)
                {
                    if (pages == null || pages.Contains(page.PageNum))
                    {
                        string curPageText = GetPageText(page, redact, redactionCharUserInput[0]);

                        if (0 < curPageText.Length)
                        {
                            if (singleFilePageBreaks)
                            {
                                pageText.Append(curPageText);
                                pageText.Append('\f');
                            }
                            else
                            {
                                pageText.AppendLine(curPageText);
                            }
                        }
                    }
                }

                if (exportUnicode)
                {
                    // Example: 10 characters of merged text measure 20 bytes as UTF-16, and 10
                    // bytes under a single-byte default code page.
                    streamLength = Encoding.Unicode.GetBytes(pageText.ToString()).Length;
                }
                else
                {
                    streamLength = Encoding.Default.GetBytes(pageText.ToString()).Length;
                }
            }
            catch (ThreadAbortException)
            {
                // ignore this exception - it is thrown when the user navigates away from the export page
            }
            catch (DataException ex)
            {
                Logger.LogMessage(Logger.LogLevel.Debug, "GetTextStreamLength as Text failed");
                Logger.LogMessage(Logger.LogLevel.Debug, "{0} {1}", ex.Message, ex.Source);
            }
            catch (Exception ex)
            {
                Logger.LogMessage(Logger.LogLevel.Debug, "GetTextStreamLength as Text failed");
                Logger.LogMessage(Logger.LogLevel.Debug, "{0} {1}", ex.Message, ex.Source);
            }

            return streamLength;
        }
        #endregion

        #region private static methods
        /// <summary>
        /// Returns the page's text, masking redacted ranges when redact is on and the page has
        /// redaction annotations. A page without a text object, or any exception while reading or
        /// masking, yields an empty string, which the export paths treat as a page to skip.
        /// </summary>
        private static string GetPageText(LFPage page, bool redact, char redactionChar)
        {
            string result = "";
            try
            {
                ILFText docText = page.Text;
                if (null != docText)
                {
                    string sPageText = docText.Text;
                    int pageTextLength = sPageText.Length;
                    if (pageTextLength > 0)
                    {
                        if (redact && page.get_AnnotationCount(Annotation_Type.Redaction) > 0)
                        {
                            char redactionCharToUse = 'X';
                            char spaceChar = ' ';
                            // A NUL character (value 0) falls back to 'X'.
                            if (redactionChar > 0)
                            {
                                redactionCharToUse = redactionChar;
                            }

                            char[] charArray = sPageText.ToCharArray();
                            int redactionCount = page.get_AnnotationCount(Annotation_Type.Redaction);
                            // The annotation index runs from 1 through the count.
                            for (int i = 1; i <= redactionCount; i++)
                            {
                                ILFLinkedAnnotation redactionAnn = (ILFLinkedAnnotation)page.get_Annotation(Annotation_Type.Redaction, i);

                                int offsetStart = redactionAnn.Start;
                                int offsetEnd = redactionAnn.End;

                                // Ranges that are empty or reversed, that end at 0, or that start
                                // at or past the text length are skipped.
                                if (offsetEnd > 0 && offsetStart < offsetEnd && offsetStart < pageTextLength)
                                {
                                    // Annotations whose Color is 0 are masked with the redaction
                                    // character; any other color blanks the range with spaces.
                                    char redactionCharValue = (redactionAnn.Color == 0u) ? redactionCharToUse : spaceChar;

                                    // End is treated as inclusive, and a range running past the
                                    // text is clipped to its last character. Example: text length
                                    // 10 with Start 2 and End 5 masks indices 2 through 5; End 15
                                    // masks 2 through 9.
                                    int maxOffset = (offsetEnd < pageTextLength) ? offsetEnd : pageTextLength - 1;
                                    for (int charOffset = offsetStart; charOffset <= maxOffset; charOffset++)
                                    {
                                        charArray[charOffset] = redactionCharValue;
                                    }
                                }
                            }

                            // Rebuilding the string from the masked array replaces the page text
                            // only in the returned value; the page's own text is not changed.
                            sPageText = new string(charArray);
                        }
                    }

                    result = sPageText;
                }
            }
            catch (Exception)
            {
            }

            return result;
        }
        #endregion
    }
}
