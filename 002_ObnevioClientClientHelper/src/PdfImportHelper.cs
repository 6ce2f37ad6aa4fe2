/*
 * Imports a PDF into a repository document as a background worker operation. DoWork builds a
 * configured PdfExtractor with GetPdfImporter, opens a session from a serialized connection,
 * optionally works under a lock on the document, and gives the extractor either a file path or
 * base64 file contents. State and progress go out through UpdateStatus as string dictionaries. The
 * page callback turns this operation's cancel flag or the process-wide exit flag into a
 * cancellation. The options are cleared when DoWork ends, whether the import succeeded or failed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Obnevio.PdfServices;
using Obnevio.RepositoryAccess;

namespace Obnevio.Client.ClientHelper
{
    public class PdfImportHelper : WorkerOperation
    {
        public PdfImportHelper(string operationId) : base(operationId)
        {
        }

        /// <summary>
        /// Reads each extractor setting from this operation's options through the typed option
        /// getters, with a few settings applied only under the conditions below.
        /// </summary>
        public Obnevio.PdfServices.PdfExtractor GetPdfImporter()
        {
            Obnevio.PdfServices.PdfExtractor pdfExtractor = new Obnevio.PdfServices.PdfExtractor("00000000-0000-0000-0000-000000000000");

            pdfExtractor.ImportPages = GetBooleanOptionValue("ImportPages", true);
            pdfExtractor.ImportImages = GetBooleanOptionValue("ImportImages", true);
            pdfExtractor.ImportText = GetBooleanOptionValue("ImportText", true);
            pdfExtractor.ImportEdoc = GetBooleanOptionValue("ImportEdoc", true);

            // Optional parameters
            pdfExtractor.MonochromeImages = GetBooleanOptionValue("MonochromeImages", false);
            pdfExtractor.ImageResolution = GetIntOptionValue("ImageResolution", 300);
            pdfExtractor.UserPassword = GetStringOptionValue("UserPassword");
            pdfExtractor.OwnerPassword = GetStringOptionValue("OwnerPassword");
            pdfExtractor.UseDirectImageExtraction = GetBooleanOptionValue("DirectImageExtraction", true);
            // JPEG quality matters only when recompression is on, so it is read only in that case.
            bool recompressImages = GetBooleanOptionValue("RecompressImages", false);
            pdfExtractor.RecompressImages = recompressImages;
            if (recompressImages)
            {
                int jpegQuality = GetIntOptionValue("JpegQualityLevel", -1);
                // Only a value from 0 through 100 is applied, so a result of -1 (the value passed
                // to the getter) or 150 leaves the extractor's own quality unchanged.
                if (jpegQuality >= 0 && jpegQuality <= 100)
                {
                    pdfExtractor.JpegQualityLevel = jpegQuality;
                }
            }

            // ImportAnnotations is set only when the caller supplied it, so otherwise the
            // extractor keeps the setting it already has.
            if (m_options.ContainsKey("ImportAnnotations"))
            {
                pdfExtractor.ImportAnnotations = GetBooleanOptionValue("ImportAnnotations", true);
            }

            // BurnAnnotations chooses the content type: true selects PDFMarkUps, and false (the
            // value passed to the getter) selects PDFPicture.
            if (GetBooleanOptionValue("BurnAnnotations", false))
            {
                pdfExtractor.PDFContent = PdfServices.PdfExtractor.PDFContentType.PDFMarkUps;
            }
            else
            {
                pdfExtractor.PDFContent = PdfServices.PdfExtractor.PDFContentType.PDFPicture;
            }

            return pdfExtractor;
        }

        /// <summary>
        /// Runs the whole import, reporting Running at the start and Done with a page total at the
        /// end; any exception is logged and passed to SetError instead of being thrown.
        /// </summary>
        public override void DoWork()
        {
            try
            {
                Dictionary<string, string> status = new Dictionary<string, string>();
                status["MessageType"] = "State";
                status["State"] = "Running";
                UpdateStatus(status);

                Obnevio.PdfServices.PdfExtractor pdfExtractor = GetPdfImporter();
                int totalPagesInFile = 0;
                // The callback stores the latest total page count in a captured local so the Done
                // message can report it, and the total stays 0 if the extractor never calls back.
                // Setting bCancel asks the extractor to stop when this operation is cancelled or
                // when the helper process is shutting down.
                pdfExtractor.SetPdfPageImportDelegate((object pContext, int pagesProcessed, int totalPages, ref bool bCancel) =>
                {
                    Dictionary<string, string> updateStatus = new Dictionary<string, string>();
                    updateStatus["MessageType"] = "Progress";
                    updateStatus["PagesProcessed"] = pagesProcessed.ToString();
                    updateStatus["TotalPages"] = totalPages.ToString();
                    totalPagesInFile = totalPages;
                    UpdateStatus(updateStatus);

                    if (m_cancel || Program.g_exit)
                    {
                        bCancel = true;
                    }
                }, this);

                // The connection and the document ID are both required, and a missing one throws
                // into the outer catch, which ends in SetError.
                if (!m_options.ContainsKey("SerializedConnection"))
                {
                    throw new Exception("Serialized connection not specified");
                }

                Session session = Session.CreateFromSerializedLFConnectionString(m_options["SerializedConnection"]);
                session.AutoReconnect = false;

                if (!m_options.ContainsKey("DocumentID"))
                {
                    throw new Exception("DocumentID not specified");
                }

                // Int32.Parse throws on a non-numeric DocumentID, and the outer catch handles that
                // like any other failure. The using block disposes the document info once the
                // import ends.
                using (DocumentInfo docInfo = Document.GetDocumentInfo(Int32.Parse(m_options["DocumentID"]), session))
                {
                    // With a lock token, the import runs under a shared lock covering version
                    // content and annotations. The finally block calls ForgetLock even when the
                    // import throws.
                    if (m_options.ContainsKey("LockToken"))
                    {
                        docInfo.ImbueLock(m_options["LockToken"], LockType.Lock_SharedCom, LockExtent.VersionContent | LockExtent.Annotations);
                    }
                    try
                    {
                        // Path wins when both Path and FileContents are present. For a path, Mode
                        // ImportPDFFile imports the whole file and any other Mode imports pages.
                        if (m_options.ContainsKey("Path"))
                        {
                            if (m_options["Mode"] == "ImportPDFFile")
                            {
                                pdfExtractor.ImportPDFFile(m_options["Path"], docInfo);
                            }
                            else
                            {
                                pdfExtractor.ImportPDFPages(m_options["Path"], docInfo);
                            }
                        }
                        else if (m_options.ContainsKey("FileContents"))
                        {
                            // After the base64 text is decoded into the stream, the option value
                            // is overwritten so the dictionary stops referencing the encoded
                            // string during the import.
                            using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(m_options["FileContents"])))
                            {
                                m_options["FileContents"] = "";
                                if (m_options["Mode"] == "ImportPDFFile")
                                {
                                    pdfExtractor.ImportPDFStream(stream, docInfo);
                                }
                                else
                                {
                                    pdfExtractor.ImportPDFStream(stream, docInfo);
                                }
                            }
                        }
                        else
                        {
                            throw new Exception("Missing Path & FileContents parameters");
                        }

                        // The status dictionary from the start is reused, so MessageType and State
                        // are overwritten and TotalPagesProcessed is added.
                        status["MessageType"] = "State";
                        status["State"] = "Done";
                        status["TotalPagesProcessed"] = totalPagesInFile.ToString();
                        UpdateStatus(status);
                    }
                    finally
                    {
                        if (m_options.ContainsKey("LockToken"))
                        {
                            docInfo.ForgetLock();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Log(e, Logger.LogLevel.Informational);
                SetError(e);
            }

            // Runs after success and after a caught failure, discarding every option, including
            // the connection string and any lock token.
            m_options.Clear();
        }
    }
}
