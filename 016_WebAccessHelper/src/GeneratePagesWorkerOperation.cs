/*
 * Imports PDF pages into a document described by a serialized DocumentInfo and returns the updated
 * DocumentInfo to the client through status messages. GetPdfImporter configures a PdfExtractor
 * from option values. DoWork then attaches a progress delegate that reports pages and honours
 * cancellation, and base64-decodes and deserializes DocInfo through a static binder that is
 * created on first use. It imports from either a file path or base64 file contents, then
 * serializes DocInfo back into the Done message. Exceptions are logged and passed to SetError, and
 * the options are cleared afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Runtime.Serialization.Formatters.Binary;
using Obnevio.PdfServices;
using Obnevio.DocumentServices;
using Obnevio.RepositoryAccess;
using Web.Util.Security;

namespace WebAccessHelper
{
    public class GeneratePagesWorkerOperation: WorkerOperation
    {
        /// <summary>
        /// Static, so a single initialized binder serves every operation in the process; DoWork
        /// creates it the first time it finds the field null.
        /// </summary>
        private static ValidSerializationBinder m_deserializationBinder;


        public GeneratePagesWorkerOperation(string operationId): base(operationId)
        {
        }

        /// <summary>
        /// When an option is absent its fallback applies: pages, images, text and edoc are
        /// imported, images are neither recompressed nor made monochrome, resolution is 300, and
        /// JPEG quality is passed as -1.
        /// </summary>
        public PdfExtractor GetPdfImporter()
        {
            PdfExtractor pdfImporter = new PdfExtractor("<service-uid>");
            pdfImporter.ImportPages = GetBooleanOptionValue("ImportPages", true);
            pdfImporter.ImportImages = GetBooleanOptionValue("ImportImages", true);
            pdfImporter.JpegQualityLevel = GetIntOptionValue("JpegQualityLevel", -1);
            pdfImporter.RecompressImages = GetBooleanOptionValue("RecompressImages", false);
            pdfImporter.MonochromeImages = GetBooleanOptionValue("MonochromeImages", false);
            pdfImporter.ImportText = GetBooleanOptionValue("ImportText", true);
            pdfImporter.ImportEdoc = GetBooleanOptionValue("ImportEdoc", true);
            pdfImporter.ImageResolution = GetIntOptionValue("ImageResolution", 300);
            pdfImporter.UserPassword = GetStringOptionValue("UserPassword");
            pdfImporter.OwnerPassword = GetStringOptionValue("OwnerPassword");
            // ImportAnnotations is set only when the option is present; otherwise the extractor
            // keeps its own default instead of the true fallback.
            if (m_options.ContainsKey("ImportAnnotations"))
            {
                pdfImporter.ImportAnnotations = GetBooleanOptionValue("ImportAnnotations", true);
            }

            return pdfImporter;
        }

        public override void DoWork()
        {
            try
            {
                // Set the state to running
                Dictionary<string, string> statusMessage = new Dictionary<string, string>();
                statusMessage["MessageType"] = "State";
                statusMessage["State"] = "Running";
                UpdateStatus(statusMessage);

                PdfExtractor pdfExtractor = GetPdfImporter();
                int totalPagesInFile = 0;

                // The delegate is called as pages are processed. For example, with 4 of 10 pages
                // done it sends a Progress message with PagesProcessed "4" and TotalPages "10". It
                // records totalPages in the captured local for the Done message. It sets bCancel
                // when the user cancelled or the process is exiting.
                pdfExtractor.SetPdfPageImportDelegate(delegate(object pContext, int pagesProcessed, int totalPages, ref bool bCancel)
                {
                    Dictionary<string, string> progressStatusMessage = new Dictionary<string, string>();
                    progressStatusMessage["MessageType"] = "Progress";
                    progressStatusMessage["PagesProcessed"] = pagesProcessed.ToString();
                    progressStatusMessage["TotalPages"] = totalPages.ToString();
                    totalPagesInFile = totalPages;
                    UpdateStatus(progressStatusMessage);

                    if (m_cancel || Program.g_exit)
                    {
                        bCancel = true;
                    }
                }, this);

                if (!m_options.ContainsKey("DocInfo"))
                {
                    throw new Exception("Missing DocInfo object");
                }

                DocumentInfo docInput;
                // DocInfo must be base64 text; invalid text throws a FormatException here, which
                // becomes the operation's error.
                using (MemoryStream outputStream = new MemoryStream(Convert.FromBase64String(m_options["DocInfo"])))
                {
                    BinaryFormatter formatter = new BinaryFormatter();

                    // Register a deserialization binder to ensure we only deserialize the allowed types
                    if (m_deserializationBinder == null)
                    {
                        var binder = new ValidSerializationBinder();
                        binder.Initialize();
                        System.Threading.Volatile.Write(ref m_deserializationBinder, binder);
                    }

                    formatter.Binder = m_deserializationBinder;
                    // The cast throws InvalidCastException if the payload deserializes to some
                    // other type.
                    docInput = (DocumentInfo) formatter.Deserialize(outputStream);
                }

                try
                {
                    // Import using the file path if it's possible, otherwise use the base64 encoded contents
                    if (m_options.ContainsKey("Path"))
                    {
                        // Mode must be present whenever Path is given. "ImportPDFFile" selects
                        // ImportPDFFile and any other value selects ImportPDFPages.
                        if (m_options["Mode"] == "ImportPDFFile")
                        {
                            pdfExtractor.ImportPDFFile(m_options["Path"], docInput);
                        }
                        else
                        {
                            pdfExtractor.ImportPDFPages(m_options["Path"], docInput);
                        }
                    }
                    else if (m_options.ContainsKey("FileContents"))
                    {
                        using (MemoryStream outputStream = new MemoryStream(Convert.FromBase64String(m_options["FileContents"])))
                        {
                            // The option is emptied once it has been decoded into the stream, so
                            // the options no longer hold the base64 text while the import runs.
                            m_options["FileContents"] = "";
                            if (m_options["Mode"] == "ImportPDFFile")
                            {
                                pdfExtractor.ImportPDFStream(outputStream, docInput);
                            }
                            else
                            {
                                pdfExtractor.ImportPDFStream(outputStream, docInput);
                            }
                        }
                    }
                    else
                    {
                        throw new Exception("Missing Path & FileContents parameters");
                    }
                }
                catch (PdfExtractor.CancelOperationException)
                {
                    // The cancel exception is swallowed only when the user or the process exit
                    // requested it; the run then finishes as Done with the pages counted so far. A
                    // cancellation from any other source is rethrown to the outer catch and
                    // reported as an error.
                    if (!m_cancel && !Program.g_exit)
                    {
                        // someone other than user canceled, just report it as usual
                        throw;
                    }
                }

                statusMessage["MessageType"] = "State";
                statusMessage["State"] = "Done";
                // totalPagesInFile holds the last totalPages the delegate reported, or 0 if the
                // delegate was never called.
                statusMessage["TotalPagesProcessed"] = totalPagesInFile.ToString();

                // Serialize the document info back to the client
                using (MemoryStream outputStream = new MemoryStream())
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    // The serialization runs after the import, so changes the extractor made to
                    // docInput are carried back to the client.
                    formatter.Serialize(outputStream, docInput);
                    statusMessage["DocInfo"] = Convert.ToBase64String(outputStream.ToArray());
                }

                UpdateStatus(statusMessage);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, Logger.LogLevel.Informational);
                SetError(ex);
            }

            m_options.Clear();
        }
    }
}
