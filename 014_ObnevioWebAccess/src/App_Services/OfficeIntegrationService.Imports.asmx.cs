/*
 * Takes chunked uploads from an office client through web methods and turns them into repository
 * content. Each upload method receives one chunk with an optional token. With no token it creates
 * a web-storage file and returns that file's token. With a token it appends the chunk to the
 * existing file. Once the chunk reports that no more data follows, the method passes the token to
 * a private routine, which reopens the stored file and writes text, images, electronic files, PDFs
 * or OCR word locations into the document, then deletes and purges pages left beyond the new
 * content. Errors are caught and returned inside the result object instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Web.Services;
using Obnevio.DocumentServices;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.WebStorage;

namespace Obnevio.WebAccess.App_Services
{
    public partial class OfficeIntegrationService : System.Web.Services.WebService
    {
        /// <summary>
        /// Receives one page's text in chunks and writes it to that page once the last chunk
        /// arrives. The session is enabled because the repository is looked up through the
        /// connection manager bound to Session.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPTextPageImportResult ImportTextPage(string repositoryName, int docId, OPTextPageImportData textPage)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "ImportTextPage", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 4476);
            // Every branch, including the catch, stores its outcome in debug.Result, which is read
            // back and cast at the end. A branch that left it unset would return whatever the
            // debug scope holds by default.
            using (OPDebug debug = new OPDebug(new object[] { repositoryName }))
            {
                // The document manager is disposed after the return value has been computed, so
                // the import routines below can use it for the whole call.
                using (OfficeIntegrationDocumentManager documentManager = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
                {
                    try
                    {
                        //if last page is true and textpage is 0, means client wants to clear all pages
                        if (textPage.PageNumber <= 0 && textPage.LastPage)
                        {
                            // A page number of zero or less combined with LastPage means the
                            // client wants every page cleared. All pages are deleted and then
                            // purged, and any text data sent with this call is ignored.
                            WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
                            DocumentInfo document = documentManager.GetDocument(repo, docId, true);
                            // The timestamp is taken before the deletion so that the purge cutoff,
                            // rounded down to the minute, is no later than the delete times of the
                            // rows it must find.
                            DateTime importTime = DateTime.UtcNow;
                            document.DeletePages(document.AllPages);
                            PurgePages(repo, importTime, document.Uuid);
                            // Only the clear-all path sets Success explicitly. The upload path
                            // returns just the token.
                            debug.Result = new OPTextPageImportResult() { Success = true };
                        }
                        else
                        {
                            // An empty TextToken marks the first chunk. importComplete is true
                            // when the client says no more text follows, so a single-chunk upload
                            // both creates the file and imports it in the same call.
                            bool newUpload = (textPage == null || string.IsNullOrEmpty(textPage.TextToken));
                            bool importComplete = (textPage != null && !textPage.HasMoreText);
                            Token textToken = null;
                            if (newUpload)
                            {
                                // Creates a temporary file under the repository's web-storage
                                // session from the chunk's data and stated length, and returns the
                                // token that names it.
                                textToken = UploadManager.CreateFile
                                (
                                    documentManager.m_repo.WebStorageSessionId,
                                    TrimBuffer(textPage.TextData, textPage.TextLength)
                                );
                            }
                            else
                            {
                                // Later chunks are appended to the file named by the client's
                                // token. WriteFile returns the token to send back next time.
                                textToken = Token.TryParse(textPage.TextToken);
                                textToken = UploadManager.WriteFile
                                (
                                    textToken,
                                    TrimBuffer(textPage.TextData, textPage.TextLength)
                                );
                            }

                            if (importComplete)
                            {
                                // The text is imported only after the final chunk. Earlier chunks
                                // just grow the stored file.
                                ImportTextPageFromTemp(documentManager, repositoryName, docId, textToken, textPage.PageNumber, textPage.LastPage);
                            }
                            // The client must echo this token on its next chunk. If it doesn't,
                            // the next call starts a new file.
                            debug.Result = new OPTextPageImportResult()
                            {
                                TextToken = textToken == null ? "" : textToken.ToString()
                            };
                        }

                    }
                    catch (Exception e)
                    {
                        // Any failure, including from parsing or storage, becomes an error result,
                        // so the web method itself never throws to the client.
                        debug.Result = new OPTextPageImportResult(e);
                    }
                    return debug.Result as OPTextPageImportResult;
                }
            }
        }

        /// <summary>
        /// A chunked file upload that runs without a session. Files go into the global web-storage
        /// session and are tied to a caller-supplied import token instead of a repository.
        /// </summary>
        [WebMethod(EnableSession = false)]
        public OPFileImportResult ImportFile(string repositoryName, OPFileImportData importData)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "ImportFile", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 4532);
            using (OPDebug debug = new OPDebug(new object[] { repositoryName }))
            {
                try
                {
                    // The import token is required on every chunk because the first chunk uses it
                    // to create the file and the last one uses it to commit.
                    if (string.IsNullOrEmpty(importData.ImportToken))
                    {
                        throw new Exception("Invalid import token");
                    }

                    bool newUpload = (string.IsNullOrEmpty(importData.FileToken));
                    bool importCompleted = !importData.HasMoreData;

                    Token fileToken = null;
                    if (newUpload)
                    {
                        // The first chunk creates the file in the global session and records the
                        // file name, MIME type and parsed import token with it.
                        fileToken = UploadManager.CreateFile
                        (
                            WebStorageUtil.GlobalSessionID,
                            TrimBuffer(importData.Data, importData.DataLength),
                            importData.FileName,
                            importData.MimeType,
                            Token.Parse(importData.ImportToken),
                            TimeSpan.Zero
                        );
                    }
                    else
                    {
                        fileToken = Token.TryParse(importData.FileToken);
                        // Before each later chunk is appended, the file's task is checked for
                        // cancellation. A canceled task makes the call fail with an error result,
                        // and nothing is written.
                        if (WATaskManager.IsTaskCanceled(StorageCenterHelper.GetGlobalWebStorage(), fileToken))
                        {
                            throw new Exception("Operation canceled");
                        }
                        fileToken = UploadManager.WriteFile
                        (
                            fileToken,
                            TrimBuffer(importData.Data, importData.DataLength)
                        );
                    }

                    if (importCompleted)
                    {
                        // Committing on the last chunk binds the finished file to the import
                        // token. Until then the file only holds appended data.
                        UploadManager.CommitFile(fileToken, Token.Parse(importData.ImportToken));
                    }
                    debug.Result = new OPFileImportResult()
                    {
                        FileToken = fileToken.ToString()
                    };
                }
                catch (Exception e)
                {
                    debug.Result = new OPFileImportResult(e);
                }
                return debug.Result as OPFileImportResult;
            }
        }
        /// <summary>
        /// Acts as both the write and the read end of a shared progress table kept in global web
        /// storage, keyed by file token.
        /// </summary>
        [WebMethod(EnableSession = false)]
        public OPResult RefreshImportFileStatus(string repositoryName, OPFileImportStatus status)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "RefreshImportFileStatus", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 4573);
            using (OPDebug debug = new OPDebug(new object[] { repositoryName }))
            {
                try
                {
                    if (string.IsNullOrEmpty(status.FileToken))
                    {
                        throw new Exception("Invalid file token");
                    }
                    // The dictionary is fetched with create set to true, so the first caller
                    // creates it. Entries use absolute expiration.
                    var importStatus = StorageCenterHelper.GetGlobalWebStorage().GetDictionary<OPFileImportStatus>("CSIImportStatus",
                        true, WebStorageTech.Metabase, WebStorageType.AbsoluteExpiration);
                    // A negative percentage is a query, not a report. For example, Percentage -1
                    // returns the stored status for the token, while 40 overwrites the stored
                    // entry with the caller's status.
                    if (status.Percentage < 0)
                    {
                        OPFileImportStatus st;
                        if (!importStatus.TryGetValue(status.FileToken, out st))
                        {
                            // A query for a token that has no entry is reported as an invalid
                            // token.
                            throw new Exception("Invalid file token");
                        }
                        // A completed status is removed as soon as it is read, so each finished
                        // import is reported once and later queries for it fail.
                        if (st.IsComplete)
                        {
                            importStatus.Remove(status.FileToken);
                        }
                        debug.Result = st;
                    }
                    else
                    {
                        // Reports replace any earlier entry for the same token. Only the latest
                        // progress is kept.
                        importStatus[status.FileToken] = status;
                        debug.Result = status;
                    }
                }
                catch (Exception e)
                {
                    debug.Result = new OPFileImportStatus(e);
                }
                return debug.Result as OPFileImportStatus;
            }
        }

        /// <summary>
        /// Cancels a cloud import by its import token. Any exception, including one from parsing
        /// the token, is returned as an error result.
        /// </summary>
        [WebMethod(EnableSession = false)]
        public OPResult CancelImport(string repositoryName, string importToken)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "CancelImport", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 4613);
            using (OPDebug debug = new OPDebug(new object[] { repositoryName }))
            {
                try
                {
                    UploadManager.CancelCloudImport(Token.Parse(importToken));
                    debug.Result = new OPResult(true);
                }
                catch (Exception e)
                {
                    debug.Result = new OPResult(e);
                }
                return debug.Result;
            }
        }

        /// <summary>
        /// Uploads extracted text in chunks, or sends no text at all to ask the server to extract
        /// it from the document itself.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPTextExtractionResult TextExtraction(string repositoryName, int docId, OPTextExtractionData txtExtraction)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "TextExtraction", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 4634);
            using (OPDebug debug = new OPDebug(new object[] { repositoryName }))
            {
                using (OfficeIntegrationDocumentManager documentManager = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
                {
                    try
                    {
                        // Cases: HasText false with no token gives a null token and runs automatic
                        // extraction at once. HasText false with a token imports the already
                        // stored file. HasText true with no token creates the file. HasText true
                        // with a token appends. Text uploads complete only when HasMoreText is
                        // false.
                        bool newUpload = (txtExtraction.HasText && string.IsNullOrEmpty(txtExtraction.TextToken));
                        bool importComplete = (!txtExtraction.HasText || (txtExtraction.HasText && !txtExtraction.HasMoreText));

                        Token textToken = null;
                        if (newUpload && txtExtraction.HasText)
                        {
                            //web storage key must match https //Source/WebAccess/App_Services/RIOService.asmx.cs
                            textToken = UploadManager.CreateFile
                            (
                                documentManager.m_repo.WebStorageSessionId,
                                TrimBuffer(txtExtraction.TextData, txtExtraction.TextLength)
                            );
                        }
                        else if (!string.IsNullOrEmpty(txtExtraction.TextToken))
                        {
                            // A token sent without new text is still parsed, so a previously
                            // finished upload can be imported by a final empty call.
                            textToken = Token.Parse(txtExtraction.TextToken);
                            if (txtExtraction.HasText)
                            {
                                textToken = UploadManager.WriteFile
                                (
                                    textToken,
                                    TrimBuffer(txtExtraction.TextData, txtExtraction.TextLength)
                                );
                            }
                        }

                        if (importComplete)
                        {
                            // With a null token, TextExtractionCore falls back to the server-side
                            // extractor.
                            TextExtractionCore(documentManager, repositoryName, docId, textToken);
                        }

                        // The token is echoed only when one exists. Extraction-only calls return
                        // an empty result.
                        if (textToken != null)
                            debug.Result = new OPTextExtractionResult()
                            {
                                TextToken = textToken.ToString()
                            };
                        else
                            debug.Result = new OPTextExtractionResult();

                    }
                    catch (Exception e)
                    {
                        debug.Result = new OPTextExtractionResult(e);
                    }
                    return debug.Result as OPTextExtractionResult;
                }
            }
        }
        /// <summary>
        /// Chunked upload of a whole document file. The file is imported as images or as text
        /// depending on FileType.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPDocImportResult ImportDocument(string repositoryName, int docId, OPDocImportData doc)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "ImportDocument", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 4680);
            using (OPDebug debug = new OPDebug(new object[] { repositoryName }))
            {
                using (OfficeIntegrationDocumentManager documentManager = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
                {
                    try
                    {
                        bool newUpload = (doc == null || string.IsNullOrEmpty(doc.DocToken));
                        bool importComplete = (doc != null && !doc.HasMoreData);
                        Token docToken = null;
                        // FileType 0 selects image import. The flag is returned so the client can
                        // see which path was requested.
                        bool isImage = doc.FileType == 0;
                        if (newUpload)
                        {
                            //web storage key must match https //Source/WebAccess/App_Services/RIOService.asmx.cs
                            docToken = UploadManager.CreateFile
                            (
                                documentManager.m_repo.WebStorageSessionId,
                                TrimBuffer(doc.Data, doc.DataLength)
                            );
                        }
                        else
                        {
                            docToken = Token.Parse(doc.DocToken);
                            docToken = UploadManager.WriteFile
                            (
                                docToken,
                                TrimBuffer(doc.Data, doc.DataLength)
                            );
                        }

                        if (importComplete)
                        {
                            // The import runs only after the last chunk, and only then are the
                            // document's pages overwritten.
                            ImportDocFromTemp(documentManager, repositoryName, docId, docToken, isImage);
                        }
                        debug.Result = new OPDocImportResult()
                        {
                            DocToken = docToken.ToString(),
                            IsImage = isImage
                        };

                    }
                    catch (Exception e)
                    {
                        debug.Result = new OPDocImportResult(e);
                    }
                    return debug.Result as OPDocImportResult;
                }
            }
        }

        /// <summary>
        /// Receives the OCR text and word-location data for one page as two parallel chunked
        /// uploads that share a single call.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPOCRedDocImportResult ImportOCRedDocument(string repositoryName, int docId, int pageId, OPOCRedDocImportData ocredDoc)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "ImportOCRedDocument", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 4717);
            using (OPDebug debug = new OPDebug(new object[] { repositoryName }))
            {
                using (OfficeIntegrationDocumentManager documentManager = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
                {
                    try
                    {
                        // Only TextToken decides whether this is the first chunk, so the client
                        // must return both tokens together. The import waits until neither stream
                        // has more data.
                        bool newUpload = (ocredDoc == null || string.IsNullOrEmpty(ocredDoc.TextToken));
                        bool importComplete = (ocredDoc != null && !ocredDoc.HasMoreText && !ocredDoc.HasMoreLocation);
                        Token textToken = Token.TryParse(ocredDoc.TextToken);
                        Token locationToken = Token.TryParse(ocredDoc.LocationToken);
                        if (newUpload)
                        {
                            //web storage key must match https //Source/WebAccess/App_Services/RIOService.asmx.cs
                            textToken = UploadManager.CreateFile
                            (
                                documentManager.m_repo.WebStorageSessionId,
                                TrimBuffer(ocredDoc.TextData, ocredDoc.TextLength)
                            );
                            // The first call creates both files, even if one of the chunks is
                            // empty, so both tokens exist from the start.
                            locationToken = UploadManager.CreateFile
                            (
                                documentManager.m_repo.WebStorageSessionId,
                                TrimBuffer(ocredDoc.LocationData, ocredDoc.LocationLength)
                            );
                        }
                        else
                        {
                            // Later calls append to both files, using the tokens parsed from the
                            // request.
                            textToken = UploadManager.WriteFile
                            (
                                textToken,
                                TrimBuffer(ocredDoc.TextData, ocredDoc.TextLength)
                            );
                            locationToken = UploadManager.WriteFile
                            (
                                locationToken,
                                TrimBuffer(ocredDoc.LocationData, ocredDoc.LocationLength)
                            );
                        }

                        if (importComplete)
                        {
                            // Both streams are complete here, so the page text and the word
                            // rectangles are written together.
                            ImportOCRedDocFromTemp(documentManager, repositoryName, docId, pageId, textToken, locationToken);
                        }
                        debug.Result = new OPOCRedDocImportResult()
                        {
                            TextToken = textToken.ToString(),
                            LocationToken = locationToken.ToString()
                        };

                    }
                    catch (Exception e)
                    {
                        debug.Result = new OPOCRedDocImportResult(e);
                    }
                    return debug.Result as OPOCRedDocImportResult;
                }
            }
        }
        /// <summary>
        /// Chunked PDF upload. On the last chunk, the stored file and the original request data are
        /// handed to the PDF import routine.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPPDFImportResult ImportPDFDocument(string repositoryName, int docId, OPPDFImportData pdfDoc)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "ImportPDFDocument", "c:\\agent\\15338\\s\\Source\\WebAccess\\App_Services\\OfficeIntegrationService.asmx.cs", 4755);
            using (OPDebug debug = new OPDebug(new object[] { repositoryName }))
            {
                using (OfficeIntegrationDocumentManager documentManager = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
                {
                    try
                    {
                        bool newUpload = (pdfDoc == null || string.IsNullOrEmpty(pdfDoc.PDFToken));
                        bool importComplete = (pdfDoc != null && !pdfDoc.HasMorePDF);
                        
                        Token pdfToken = null;
                        if (newUpload)
                        {
                            pdfToken = UploadManager.CreateFile
                            (
                                documentManager.m_repo.WebStorageSessionId,
                                TrimBuffer(pdfDoc.PDFData, pdfDoc.PDFLength)
                            );
                        }
                        else
                        {
                            pdfToken = Token.Parse(pdfDoc.PDFToken);
                            pdfToken = UploadManager.WriteFile
                            (
                                pdfToken,
                                TrimBuffer(pdfDoc.PDFData, pdfDoc.PDFLength)
                            );
                        }

                        if (importComplete)
                        {
                            // The per-user web-access session object is needed only by the final
                            // import step, so it is fetched only when the upload is complete.
                            WebAccessSession _session = WebAccessSession.GetSessionObject(Session);
                            ImportPDFDocFromTemp(documentManager, _session, repositoryName, docId, pdfToken, pdfDoc);
                        }
                        debug.Result = new OPPDFImportResult()
                        {
                            PDFToken = pdfToken.ToString()
                        };

                    }
                    catch (Exception e)
                    {
                        debug.Result = new OPPDFImportResult(e);
                    }
                    return debug.Result as OPPDFImportResult;
                }
            }
        }
        #region "Import Task Methods"
        /// <summary>
        /// Writes the uploaded text onto one page of the document. If this is the last page, it
        /// removes the pages after it.
        /// </summary>
        private void ImportTextPageFromTemp(OfficeIntegrationDocumentManager documentManager, string repositoryName,
            int docId, Token textToken, int pageNumber, bool lastPage)
        {
            WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
            DocumentInfo document = documentManager.GetDocument(repo, docId, false);
            if (document != null)
            {
                // TextLinesPerPage is set to int.MaxValue so that no line-count break is reached,
                // and the text starts at the given page and overwrites it.
                DocumentImporter import = new DocumentImporter();
                import.PagePosition = pageNumber;
                import.TextLinesPerPage = int.MaxValue;
                import.OverwritePages = true;
                import.Document = document;
                // The stored text is read as UTF-16 little-endian (Encoding.Unicode). The client
                // must upload it in that encoding.
                using (FileStream tempFile = UploadManager.OpenFileReadStream(textToken))
                {
                    import.ImportText(tempFile, Encoding.Unicode);
                }
                // When the last page is written, any trailing pages are removed. For example,
                // pageNumber 3 in a 5-page document deletes pages 4 to 5 and then purges them.
                if (lastPage && document.PageCount > pageNumber)
                {
                    try
                    {
                        DateTime importTime = DateTime.UtcNow;
                        document.DeletePages(new PageRange(pageNumber + 1, document.PageCount));
                        PurgePages(repo, importTime, document.Uuid);
                    }
                    catch (Exception e)
                    {
                        //Enterprise cannot delete blank page
                        Logger.LogInformationalException(e);
                    }
                }
            }
        }
        /// <summary>
        /// Replaces the document's electronic file with the uploaded one, then rebuilds its text
        /// pages from uploaded text or from the server-side extractor.
        /// </summary>
        private void ImportElectFromTemp(OfficeIntegrationDocumentManager documentManager, string repositoryName,
            int docId, Token electToken, Token textToken, bool autoGenerateText, string extension)
        {
            WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
            DocumentInfo document = documentManager.GetDocument(repo, docId, false);
            if (document != null)
            {
                string mimeType = document.MimeType;
                // The upload is copied into the document's electronic file. The stream's length is
                // passed up front, and the document's current MIME type is kept.
                using (Stream edocStream = UploadManager.OpenFileReadStream(electToken))
                {
                    using (Stream stream = document.WriteEdoc(mimeType, edocStream.Length))
                    {
                        edocStream.CopyTo(stream);
                    }
                }
                if (!string.IsNullOrEmpty(extension))
                {
                    // A leading dot is stripped before saving. For example, ".docx" is stored as
                    // "docx", and "pdf" is stored unchanged.
                    document.Extension = extension.StartsWith(".") ? extension.Substring(1) : extension;
                    document.Save();
                }

                // The page count is captured before the text import so that pages left over from
                // the old content can be removed afterwards.
                int startPageCount = document.PageCount;
                int finalPageCount = startPageCount;
                if (textToken != null)
                {
                    DocumentImporter import = new DocumentImporter();
                    import.PagePosition = 1;
                    import.OverwritePages = true;
                    import.Document = document;
                    int numTextLinesPerPage;
                    // The user setting "[Settings]MImportBreak" sets the lines per page. It is
                    // applied only when it parses as an invariant-culture integer greater than
                    // zero; otherwise the importer's default stays.
                    if (Int32.TryParse(GetUserSettingAsString(repo.SettingsCache.GetUserSettings(repo, true), "[Settings]MImportBreak"),
                        NumberStyles.Integer, CultureInfo.InvariantCulture, out numTextLinesPerPage) && (numTextLinesPerPage > 0))
                    {
                        import.TextLinesPerPage = numTextLinesPerPage;
                    }
                    // The listener counts the pages the importer actually produces. That count,
                    // not the document's page count, decides which old pages are left over.
                    TextImporterListener listener = new TextImporterListener();
                    import.ImportedPageEvent += new DocumentImporter.PageImportedEventHandler(listener.PageImported);
                    using (FileStream tempFile = UploadManager.OpenFileReadStream(textToken))
                    {
                        import.ImportText(tempFile, Encoding.Unicode);
                    }
                    finalPageCount = listener.GetTotalPages();
                }
                else if (autoGenerateText)
                {
                    // Extraction is attempted only if an extractor is available. Its failures are
                    // logged and leave finalPageCount at its starting value, so no pages are
                    // deleted.
                    try
                    {
                        if (TextExtractor.IsExtractorAvailable())
                        {
                            using (TextExtractor textExtractor = TextExtractor.LoadExtractor())
                            {
                                textExtractor.OverwriteText = true;
                                TextImporterListener listener = new TextImporterListener();
                                textExtractor.ImportingPageEvent += new DocumentImporter.PageImportedEventHandler(listener.PageImported);
                                textExtractor.ExtractFrom(document);
                                finalPageCount = listener.GetTotalPages();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.LogImportantException(e);
                    }
                }
                // Pages beyond the new text are deleted and purged. For example, 10 starting pages
                // with 7 imported deletes pages 8 to 10.
                if (finalPageCount < startPageCount)
                {
                    DateTime importTime = DateTime.UtcNow;
                    document.DeletePages(new PageRange(finalPageCount + 1, startPageCount));
                    PurgePages(repo, importTime, document.Uuid);
                }
            }
        }

        /// <summary>
        /// Permanently removes the document's recycle-bin entries deleted at or after the cutoff
        /// minute. It does nothing unless the session holds the required privilege.
        /// </summary>
        private void PurgePages(WARepository repo, DateTime cutoff, Guid tocuuid)
        {
            if (!repo.SessionAdapter.HasAllPrivileges((Privileges)16384))
            {
                return;
            }
            RecycleBinListing rbin = RecycleBin.GetListing(RecycleBinColumn.DeleteTime, SortDirection.DESCENDING, repo.Session);
            // The cutoff is rounded down to the whole minute in UTC. For example, 10:15:42 becomes
            // 10:15:00, so an entry deleted at 10:15:05 still qualifies.
            cutoff = new DateTime(cutoff.Year, cutoff.Month, cutoff.Day, cutoff.Hour, cutoff.Minute, 0, 0, DateTimeKind.Utc);
            foreach (RecycleBinListingRow row in rbin)
            {

                // The listing is sorted newest first, so the first row older than the cutoff ends
                // the scan.
                if (row.DeletedTimeUtc < cutoff)
                {
                    //RecycleBin is sorted by delete time in desc order,
                    //if cutoff deleted time no longer matches, we can exit.
                    break;
                }
                // Only rows whose entry UUID matches the document are purged. Other users' recent
                // deletions are skipped.
                if (row.EntryUuid == tocuuid)
                {
                    row.Purge();
                }
            }
        }
        /// <summary>
        /// Replaces the document's text pages with uploaded UTF-16 text when a token is given, or
        /// with text the extractor pulls from the document. It then removes the pages left beyond
        /// the new text.
        /// </summary>
        private void TextExtractionCore(OfficeIntegrationDocumentManager documentManager, string repositoryName,
            int docId, Token textToken)
        {
            WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
            DocumentInfo document = documentManager.GetDocument(repo, docId, false);
            if (document != null)
            {
                int startPageCount = document.PageCount;
                int finalPageCount = startPageCount;
                if (textToken != null)
                {
                    // The import starts at page 1 and overwrites, with no lines-per-page setting
                    // applied, unlike the electronic-file import.
                    DocumentImporter import = new DocumentImporter();
                    import.PagePosition = 1;
                    import.OverwritePages = true;
                    import.Document = document;
                    TextImporterListener listener = new TextImporterListener();
                    import.ImportedPageEvent += new DocumentImporter.PageImportedEventHandler(listener.PageImported);
                    using (FileStream tempFile = UploadManager.OpenFileReadStream(textToken))
                    {
                        import.ImportText(tempFile, Encoding.Unicode);
                    }
                    finalPageCount = listener.GetTotalPages();
                }
                else
                {
                    // Extractor errors are logged and swallowed. The document stays as it was, and
                    // because finalPageCount equals startPageCount, nothing is deleted.
                    try
                    {
                        if (TextExtractor.IsExtractorAvailable())
                        {
                            using (TextExtractor textExtractor = TextExtractor.LoadExtractor())
                            {
                                textExtractor.OverwriteText = true;
                                TextImporterListener listener = new TextImporterListener();
                                textExtractor.ImportingPageEvent += new DocumentImporter.PageImportedEventHandler(listener.PageImported);
                                textExtractor.ExtractFrom(document);
                                finalPageCount = listener.GetTotalPages();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.LogImportantException(e);
                    }
                }
                // The same trailing-page cleanup as in the electronic-file import: pages numbered
                // above the new count are deleted, then purged from the recycle bin.
                if (finalPageCount < startPageCount)
                {
                    DateTime importTime = DateTime.UtcNow;
                    document.DeletePages(new PageRange(finalPageCount + 1, startPageCount));
                    PurgePages(repo, importTime, document.Uuid);
                }
            }
        }
        /// <summary>
        /// Imports the stored upload into the document, overwriting its pages, either as images or
        /// as text.
        /// </summary>
        private void ImportDocFromTemp(OfficeIntegrationDocumentManager documentManager, string repositoryName,
            int docId, Token docToken, bool isImage)
        {
            WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
            // User settings are loaded before the document because they decide whether images are
            // recompressed.
            WAUserSettings userSettings = repo.SettingsCache.GetUserSettings(repo, true);
            DocumentInfo document = documentManager.GetDocument(repo, docId, false);
            if (document != null)
            {
                using (FileStream tempFile = UploadManager.OpenFileReadStream(docToken))
                {
                    DocumentImporter import = new DocumentImporter();
                    import.OverwritePages = true;
                    import.Document = document;
                    // When the user has chosen JPEG recompression, the configured quality level is
                    // applied to the imported images.
                    if (userSettings.ImportRecompressToJpeg)
                    {
                        import.RecompressImages = true;
                        import.JpegQualityLevel = userSettings.ImportJpegCompressionQuality;
                    }

                    // For image uploads, an image import is tried first and returns as soon as it
                    // succeeds. If it throws, execution falls through to a text import of the same
                    // stream.
                    if (isImage)
                    {
                        try
                        {
                            import.ImportImages(tempFile);
                            return;
                        }
                        catch (Exception)
                        {
                        }
                    }

                    import.ImportText(tempFile);
                }
            }
        }
        /// <summary>
        /// Writes OCR results into one page: its text, then the rectangle of each recognized word.
        /// </summary>
        private void ImportOCRedDocFromTemp(OfficeIntegrationDocumentManager documentManager, string repositoryName,
            int docId, int pageId, Token txtToken, Token locToken)
        {
            WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repositoryName, false);
            DocumentInfo document = documentManager.GetDocument(repo, docId, false);
            if (document != null)
            {
                // The page is looked up by ID, not by page number.
                PageInfo pageInfo = document.GetPageInfo(pageId);
                using (FileStream txtFile = UploadManager.OpenFileReadStream(txtToken))
                {
                    // Empty text uploads are skipped, so the page's existing text is kept. Before
                    // writing, the page is given the document's lock token.
                    if (txtFile != null && txtFile.Length> 0)
                    {
                        using (StreamReader txtReader = new StreamReader(txtFile))
                        {
                            pageInfo.ImbueLock(document.LockToken);
                            pageInfo.WriteTextPagePart(txtReader.ReadToEnd());
                            pageInfo.Save();
                        }
                    }            
                } 
                
                // Word rectangles are read until the stream ends, and each one is copied into a
                // rectangle with the same left, top, width and height.
                List<LfRectangle> ocrRects = new List<LfRectangle>();
                using (FileStream locFile = UploadManager.OpenFileReadStream(locToken))
                {
                    WordLocationsReader reader = new WordLocationsReader(locFile);
                    while (!reader.EndOfStream)
                    {
                        WordRectangle wordRect = reader.Read();
                        LfRectangle ocrRect = new LfRectangle
                        {
                            X = wordRect.Left,
                            Y = wordRect.Top,
                            Width = wordRect.Width,
                            Height = wordRect.Height
                        };
                        ocrRects.Add(ocrRect);
                    }
                }
                // The size passed when opening the locations part is derived from the rectangle
                // count. For example, 10 rectangles give 10 × 4 × 2 = 80.
                WordLocationsWriter writer = pageInfo.WriteLocationsPagePart(ocrRects.Count * 4 * 2);
                writer.Write(ocrRects.ToArray(), 0, ocrRects.Count);
                // The writer is closed before the page is saved, so the saved page includes the
                // written locations.
                writer.Close();
                pageInfo.Save();
            }
        }
        #endregion
    }
}
