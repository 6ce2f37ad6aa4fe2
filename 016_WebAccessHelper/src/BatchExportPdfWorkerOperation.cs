using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using iTextSharp.text.pdf;
using iTextSharp.text;
using Obnevio.RepositoryAccess;
using Obnevio.DocumentServices;


namespace WebAccessHelper
{
    /// <summary>
    /// Exports several repository documents to temporary PDFs and concatenates them into one output
    /// file, stopping early once the running total of exported bytes passes the limit.
    /// </summary>
    public class BatchExportPdfWorkerOperation: PdfWorkerOperation
    {
        /// <summary>
        /// Used when the batch limit option is absent or not a valid long; 1 &lt;&lt; 30 is
        /// 1,073,741,824 bytes.
        /// </summary>
        private const long DefaultBatchPdfSizeLimit = 1 << 30;  // 1 GB

        public BatchExportPdfWorkerOperation(string operationId): base(operationId)
        {
        }

        public override void DoWork()
        {
            List<string> tempFilesToDelete = new List<string>();

            try
            {
                // Set the state to running
                Dictionary<string, string> statusMessage = new Dictionary<string, string>();
                statusMessage["MessageType"] = "State";
                statusMessage["State"] = "Running";
                UpdateStatus(statusMessage);

                if (!m_options.ContainsKey("Session"))
                {
                    throw new Exception("Serialized connection not specified");
                }
                Session session = DeserializeSession();
                
                if (!m_options.ContainsKey("OutputPath"))
                {
                    throw new Exception("Output path not specified");
                }
                string outputPath = m_options["OutputPath"];

                // The indexer throws if PreferredSource is absent, so batch export requires it.
                string preferredSource = m_options["PreferredSource"];

                long exportLimit;
                string exportLimitStr;
                if (!this.m_options.TryGetValue("WebAccessHelperBatchExportLimit", out exportLimitStr) || !long.TryParse(exportLimitStr, out exportLimit))
                {
                    exportLimit = DefaultBatchPdfSizeLimit;
                }

                if (!m_options.ContainsKey("DocumentIds"))
                {
                    throw new Exception("DocumentIds not specified");
                }
                string docIdsStr = m_options["DocumentIds"];
                // Any empty or non-numeric item, such as from a trailing comma, makes int.Parse
                // throw and fails the whole batch before anything is exported.
                int[] entryIds = docIdsStr.Split(',').Select(str => int.Parse(str)).ToArray();

                // Create each pdf and export them all as a single pdf
                long totalExportedBytes = 0;
                int idx = 0;
                // idx is declared outside the loop because its final value after a break decides
                // whether the batch finished or stopped at the limit.
                for (; idx < entryIds.Length; ++idx)
                {
                    DocumentInfo docInfo = Obnevio.RepositoryAccess.Document.GetDocumentInfo(entryIds[idx], session);
                    bool isElectronicDocument = docInfo.IsElectronicDocument;
                    bool hasImagePages = docInfo.GetStatistics().ImagePageCount > 0;
                    bool isPdf = string.Compare(docInfo.Extension, "pdf", StringComparison.InvariantCultureIgnoreCase) == 0;
                    bool isConvertibleOfficeFileFormat = IsConvertibleExtension(docInfo.Extension);
                    int version = 0;
                    if (m_options.ContainsKey("Version"))
                    {
                        version = int.Parse(m_options["Version"]);
                    }

                    // Export the document to a temporary file.  Once all documents are exported to disk, they will be combined into a single file.
                    string tempPath = Path.GetTempFileName();
                    // The file is recorded before exporting so the finally block still removes it
                    // if the export throws.
                    tempFilesToDelete.Add(tempPath);

                    // Office files are converted unless image pages are preferred and exist; a
                    // convertible document with no image pages is converted even when IMAGE is
                    // preferred.
                    if (isConvertibleOfficeFileFormat && (preferredSource != "IMAGE" || !hasImagePages))
                    {
                        // Convert the office document when image pages are not preferred or not available
                        ExportOfficeDoc(docInfo, version, tempPath);

                        // Update progress
                        Dictionary<string, string> convertingStatusMessage = new Dictionary<string, string>();
                        convertingStatusMessage["MessageType"] = "Progress";
                        convertingStatusMessage["DocumentsProcessed"] = (idx + 1).ToString();
                        convertingStatusMessage["TotalDocuments"] = entryIds.Length.ToString();

                        if (entryIds.Length > 0)
                        {
                            // Conversion gives no per-page events, so progress advances one whole
                            // document at a time; for example, document 2 of 4 reports 50.
                            float percent = 100F * (idx + 1) / entryIds.Length;
                            convertingStatusMessage["Percent"] = percent.ToString();
                        }
                        else
                        {
                            convertingStatusMessage["Percent"] = "0";
                        }
                        UpdateStatus(convertingStatusMessage);
                    }
                    else
                    {
                        // Export the document to a temporary file
                        DocumentExporter docExport = new DocumentExporter();
                        // The indexer throws if SuperCompression is absent.
                        if (m_options["SuperCompression"] != "0")
                        {
                            EnablePdfSupercompression(docExport);
                        }
                        docExport.PageExported += delegate (object sender, PageExportedEventArgs e)
                        {
                            // Cancelling stops the current document only; the outer loop goes on
                            // to the next entry.
                            if (this.m_cancel)
                            {
                                e.StopProcessing = true;
                            }

                            // Update progress
                            Dictionary<string, string> progressStatusMessage = new Dictionary<string, string>();
                            progressStatusMessage["MessageType"] = "Progress";
                            progressStatusMessage["PagesProcessed"] = e.PageIndex.ToString();
                            progressStatusMessage["TotalPages"] = e.PageCount.ToString();
                            // idx counts documents already finished, so it is not incremented here
                            // as it is in the conversion branch.
                            progressStatusMessage["DocumentsProcessed"] = idx.ToString();
                            progressStatusMessage["TotalDocuments"] = entryIds.Length.ToString();
                            if (e.PageCount > 0 && entryIds.Length > 0)
                            {
                                // Calculate percent from the whole batch and the current export
                                float percent = (int)(100F * idx / entryIds.Length + e.PageIndex * 100.0F / e.PageCount / entryIds.Length);
                                progressStatusMessage["Percent"] = percent.ToString();
                            }
                            else
                            {
                                progressStatusMessage["Percent"] = "0";
                            }
                            UpdateStatus(progressStatusMessage);
                        };

                        // With IMAGE preferred, only a PDF that has no image pages is exported
                        // from its electronic file.
                        if (preferredSource == "IMAGE")
                        {
                            if (hasImagePages || !isPdf)
                            {
                                ExportPdf(docExport, docInfo, version, tempPath);
                            }
                            else
                            {
                                ExportEdoc(docExport, docInfo, version, tempPath);
                            }
                        }
                        else if (isElectronicDocument && isPdf)
                        {
                            ExportEdoc(docExport, docInfo, version, tempPath);
                        }
                        else
                        {
                            ExportPdf(docExport, docInfo, version, tempPath);
                        }
                    }

                    // The limit is checked after the document is written, so the combined output
                    // can exceed the limit by up to one document.
                    totalExportedBytes += new FileInfo(tempPath).Length;
                    if (totalExportedBytes > exportLimit)
                    {
                        // Don't process any more documents, just complete with what we have.
                        break;
                    }
                }

                bool printOnOpen = true;
                if (m_options.ContainsKey("PrintOnOpen"))
                {
                    printOnOpen = bool.Parse(m_options["PrintOnOpen"]);
                }

                // Combine the exported pdfs into a single file
                CombinePdfFiles(tempFilesToDelete, outputPath, printOnOpen);

                statusMessage["MessageType"] = "State";
                // After a break on the last entry idx equals Length - 1, so that case is reported
                // as Done.
                if (idx < entryIds.Length - 1)
                {
                    // Terminated early because the combined pdf would have been too big
                    statusMessage["State"] = "ExceededResourceLimit";
                    // The document that crossed the limit is still combined, hence idx + 1.
                    statusMessage["EntriesExported"] = (idx + 1).ToString();
                    Logger.Log(string.Format("Exceeded resource limit during batch export.  Exported {0} of {1} entries.", idx + 1, entryIds.Length), Logger.LogLevel.Important);
                }
                else
                {
                    // Mark done if everything was processed
                    statusMessage["State"] = "Done";
                    statusMessage["EntriesExported"] = entryIds.Length.ToString();
                }
                UpdateStatus(statusMessage);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, Logger.LogLevel.Informational);
                SetError(ex);
            }
            finally
            {
                // Cleanup all temporary files
                foreach (string tempFile in tempFilesToDelete)
                {
                    try
                    {
                        if (File.Exists(tempFile))
                        {
                            File.Delete(tempFile);
                        }
                    }
                    catch
                    {
                        // Ignore any errors cleaning up the temp files
                    }
                }
            }

            // Cleared after the finally block so the stored options are released on success and on
            // error alike.
            m_options.Clear();
        }

        /// <summary>
        /// Combines the pdf pages from multiple pdf files into one, sequential file.
        /// Pdf must not be encrypted.
        /// </summary>
        private void CombinePdfFiles(List<string> documentPdfFiles, string outputPath, bool printOnOpen)
        {
            // OpenWrite does not truncate, so a longer existing file at outputPath would keep
            // trailing bytes past the new content.
            using (FileStream fs = System.IO.File.OpenWrite(outputPath))
            {
                iTextSharp.text.Document document = new iTextSharp.text.Document();
                PdfCopy writer = new PdfCopy(document, fs);
                document.Open();

                // Copy all the pdfs to the output pdf
                foreach (string path in documentPdfFiles)
                {
                    using (FileStream docReadStream = System.IO.File.OpenRead(path))
                    {
                        PdfReader reader = null;
                        try
                        {
                            reader = new PdfReader(docReadStream);

                            // Copy every page
                            for (int i = 1; i <= reader.NumberOfPages; ++i)
                            {
                                writer.AddPage(writer.GetImportedPage(reader, i));
                            }
                        }
                        catch (iTextSharp.text.pdf.BadPasswordException)
                        {
                            // An encrypted input is left out of the combined file and the batch
                            // goes on; its pages are simply missing.
                            Logger.Log("Skipping encrypted PDF during batch export", Logger.LogLevel.Informational);
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(ex, Logger.LogLevel.Important);
                            throw;
                        }
                        finally
                        {
                            if (reader != null)
                            {
                                reader.Close();
                            }
                        }
                    }
                    // Delete the temporary input file now that it is consumed
                    System.IO.File.Delete(path);
                }

                if (printOnOpen)
                {
                    PdfAction action = new PdfAction(PdfAction.PRINTDIALOG);
                    writer.SetOpenAction(action);
                }

                // The writer is closed before the document; both must close inside the using so
                // the PDF is fully written before the stream closes.
                writer.Close();
                document.Close();
            }
        }
    }
}
