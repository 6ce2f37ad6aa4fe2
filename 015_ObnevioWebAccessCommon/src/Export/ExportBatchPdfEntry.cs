using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Audit;
using Obnevio.WebAccess.Common.Security;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using Web.Util;
using Web.Util.Collections;

namespace Obnevio.WebAccess.Common.Export
{
    [Serializable]
    public class ExportBatchPdfEntry : ExportEntry
    {
        /// <summary>
        /// Entries carry no leading dot and are matched case-insensitively, the same way as "pdf".
        /// </summary>
        private static readonly string[] WordDocExtensions = new[] { "docx", "doc" };

        public ExportBatchPdfEntry(WARepository repo, Token token)
            : base(repo, token)
        {
        }

        protected override void StartExportFunc(MultiExportEntryArgs arguments)
        {
            using (var workerTask = new WAWorkerTask(nameof(ExportBatchPdfEntry), m_aspSessionId, Token, 30))
            {
                try
                {
                    ExportType exportType = arguments.ExportType;
                    string[] ids = arguments.Ids;
                    WARepository repo = arguments.WARepository;
                    bool[] pages = arguments.Pages;
                    bool[] watermarks = arguments.Watermarks;

                    // State is saved before WaitOnAuditReason, which may block until a reason is
                    // supplied.
                    SaveState();

                    if (NeedsAuditReason(repo, AuditClasses.Security, AuditEventType.Print))
                        WaitOnAuditReason(repo);

                    // NOTE Entry.GetPDF() seems to be able to update the state to exporting in some cases
                    //  while it is building the pdf lets check if we have been canceled...
                    if (IsCanceled())
                    {
                        // A job canceled while waiting for the audit reason ends here without
                        // building a PDF.
                        Status.State = ExportState.FAILED;
                        SaveState();
                        return;
                    }

                    Dictionary<string, object> options = arguments.Options;

                    ExportAsPdf(ids, Token, workerTask, repo, options);
                }
                catch (Exception ex)
                {
                    Status.State = ExportState.FAILED;
                    Status.FailMsg = ex.Standardize().Message;
                    SaveState();
                }
            }
        }

        // No matter if the PDF is a batch of documents or a distributed printing
        // jobs, this method is generic so it will support more cases.
        //
        private void ProgressCallback(object pContext, int percent, ref bool bCancel)
        {
            // Check to see if the job has been cancled
            if (IsCanceled())
            {
                bCancel = true;
            }

            // check to see if the export has failed...
            if (Status.State == ExportState.FAILED)
            {
                bCancel = true;
            }

            // always update the % complete
            Status.Completion = percent;
            SaveState();
        }

        private void ExportAsPdf(string[] EntryIDArray, Token token, WAWorkerTask workerTask, WARepository repo, Dictionary<string, object> options)
        {
            Status.State = ExportState.EXPORTING;
            SaveState();

            if (!SecurityUtil.CalculateAllowPrint(repo, EntryIDArray))
                throw new Exception(StringTable.GetString("NO_PRINT_RIGHTS_EXCEPTION"));

            var settings = repo.SettingsCache.GetUserSettings(repo, true);

            string preferredSource = (string)options["PreferredSource"];
            Dictionary<int, DocumentInfo> documents = new Dictionary<int, DocumentInfo>();
            List<int> ids = new List<int>();

            long pdfSizeEstimate = 0;
            long batchLimit = WAConfigHelper.GetConfiguration().ExportSettings.BatchExportLimit;

            // intitialize doc dictionary while abiding batch limits
            foreach (string id in EntryIDArray)
            {
                // int.Parse throws on a non-numeric id, and the job then ends through the FAILED
                // path in StartExportFunc.
                EntryInfo info = Entry.GetEntryInfo(int.Parse(id), repo.Session);
                // The entry is resolved before the type and duplicate checks, so a document
                // reached through several selected entries is estimated, exported and audited
                // once, at its first position.
                info = GetReferencedEntry(info);

                if (info == null || info.EntryType != EntryType.Document)
                {
                    Status.State = ExportState.FAILED;

                    string message = StringTable.GetString("SELECTED_ENTRY_NEITHER_DOCUMENT_NOR_SHORTCUT_ERROR");
                    Status.FailMsg = message;
                    SaveState();
                    // The catch in StartExportFunc sets FAILED again and replaces FailMsg with the
                    // standardized message of this exception.
                    throw new DataException(message);
                }
                else if (!documents.ContainsKey(info.Id))
                {
                    pdfSizeEstimate += GetPdfSizeEstimate((DocumentInfo)info, preferredSource, settings.ExportImageIncludeAnnotations);

                    // The limit applies to the running total over distinct documents, so the job
                    // fails on the first document that pushes the sum past BatchExportLimit, even
                    // if each one fits alone.
                    if (pdfSizeEstimate > batchLimit)
                    {
                        Status.State = ExportState.FAILED;

                        string message = StringTable.GetString("BATCH_PRINT_SIZE_TOO_LARGE");
                        Status.FailMsg = message;
                        SaveState();
                        throw new DataException(message);
                    }

                    documents.Add(info.Id, (DocumentInfo)info);
                    ids.Add(info.Id);
                }
            }            

            // Check to see if the job has been canceled
            if (IsCanceled())
            {
                // Cancellation is checked once more after the size checks and before any temp file
                // is made. The job then ends FAILED with no FailMsg.
                Status.State = ExportState.FAILED;
                SaveState();
                return;
            }

            workerTask.PingTask();

            try
            {
                string file = TempFileManager.GetLocalTempFilePath();
                TempFileManager.AddPath(file);

                // add the options for the PDF
                bool superCompression = settings.PdfSuperCompression;
                bool canceled = false;
                bool convertPdfAnnotations = settings.ExportImageConvertPdfAnnotations;
                bool burnAnnotationsWhenPrinting = StringUtil.GetBooleanValue(settings["[Settings]BurnAnnotationsOnImageWhenPrinting"], true);
                // & binds tighter than ||, so this reads !convertPdfAnnotations || (Printing &&
                // burnAnnotationsWhenPrinting). Its negation is what ConfigurePdfExporterOptions
                // receives as the burn flag.
                bool notBurningAnnotations = !convertPdfAnnotations || Printing & burnAnnotationsWhenPrinting;
                bool includeRedacts = settings.ExportIncludeRedacts;
                bool annotateImages = settings.ExportImageIncludeAnnotations;
                bool convertToPdfA = settings.ExportImagePdfA;
                bool forceTextOnly = false; // we should never force text only because we will export all the pages up to 1000. The text might not be large enough.
                int jpegPdfCompressionQuality = settings.JpegPdfCompressionQuality;
                int printUIStartPage = 0;

                string ownerPassword = string.Empty;
                string watermark = string.Empty;

                if (options != null)
                {
                    options.IsValueSet("ForceTextOnly");

                    bool useSecurity = options.IsValueSet("UseSecurity");
                    if (useSecurity)
                        ownerPassword = (string)options["OwnerPassword"];

                    options.TryGetValue("Watermark", out watermark);
                }

                Dictionary<string, string> pdfOptions = PdfExportHelper.ConfigurePdfExporterOptions(repo, superCompression, annotateImages, bIncludeText: true, includeRedacts,
                    !notBurningAnnotations, convertToPdfA, forceTextOnly, jpegPdfCompressionQuality, printUIStartPage, ownerPassword, watermark, null);

                pdfOptions["PreferredSource"] = preferredSource;
                pdfOptions["WebAccessHelperBatchExportLimit"] = WAConfigHelper.GetConfiguration().ExportSettings.WebAccessHelperBatchExportLimit.ToString();

                Status.EntriesExported = PdfExportHelper.ExportPdfBatchHelper(repo, null, ids.ToArray(), file, pdfOptions, ProgressCallback, this, ref canceled);

                DataStore.SetFileContents(this, file);

                // If fewer documents come back than were requested, the result is
                // PARTIALLY_EXPORTED. The file is still stored and the exported documents are
                // still audited.
                Status.State = (Status.EntriesExported >= ids.Count) ? ExportState.EXPORTED : ExportState.PARTIALLY_EXPORTED;
                m_name = StringTable.GetString("PRINTED_DOCUMENTS");
                Extension = ".pdf";
                MimeType = "application/pdf";
                SaveState();

                // audit for batch pdf printing
                if (repo.SessionAdapter.SuccessAuditMask.HasFlag(AuditClasses.Security))
                {
                    if (Status.State == ExportState.EXPORTED || Status.State == ExportState.PARTIALLY_EXPORTED)
                    {
                        // Only the first EntriesExported ids are audited, taken in the same order
                        // they were passed to the export helper.
                        foreach (int id in ids.Take(Status.EntriesExported))
                        {
                            string watermarkText = options.GetValueOrDefault("Watermark", string.Empty);
                            CreateExportAuditEvent(repo: repo, info: documents[id], docVersion: null, nameOverride: null, watermarkText: watermarkText);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
                // Check for special case errors
                if ("The document has no pages.".Equals(ex.Message, StringComparison.InvariantCultureIgnoreCase))
                {
                    throw new Exception(StringTable.GetString("DOCUMENT_NO_IMAGE_ERROR"));
                }
                else
                {
                    throw;
                }
            }
        }

        private static long GetPdfSizeEstimate(DocumentInfo doc, string preferredSource, bool annotateImages)
        {
            // A null document adds nothing to the batch total.
            if (doc == null)
            {
                return 0;
            }

            bool isPdfExtension = IsPdfExtension(doc.Extension);
            bool isConvertableExtension = IsConvertibleExtension(doc.Extension);
            bool hasPages = doc.PageCount > 0;

            // NOTE: If the native format is a PDF and Image is preferred,
            // We always export as image since we don't know if the source was snow, tivoli, or doc pilot
            if ((isConvertableExtension || isPdfExtension) && (preferredSource != "IMAGE" || !hasPages))
            {
                return GetPdfSizeEstimateForEdoc(doc);
            }

            return GetPdfSizeEstimateForImagePages(doc, annotateImages);
        }

        private static bool IsPdfExtension(string fileExtension)
        {
            return string.Compare(fileExtension, "pdf", StringComparison.InvariantCultureIgnoreCase) == 0;
        }

        protected static bool IsConvertibleExtension(string fileExtension)
        {
            return IsWordDocExtension(fileExtension);
        }

        protected static bool IsWordDocExtension(string fileExtension)
        {
            return WordDocExtensions.Any(ext => string.Compare(ext, fileExtension, StringComparison.InvariantCultureIgnoreCase) == 0);
        }

        private static long GetPdfSizeEstimateForEdoc(DocumentInfo doc)
        {
            bool isWordDoc = IsWordDocExtension(doc.Extension);
            long edocSize = doc.ElecDocumentSize;

            // NOTE: 33% is a magic number, docx are ziped xml to begin with, doc has a lot of non-text in it.
            // So the text in the doc compresses to about 33% of the size of the doc. 33% is a good over estimate
            // of the final pdf size.
            if (isWordDoc)
                return edocSize + (long)(edocSize * 0.33);
            else
                return edocSize;
        }

        private static long GetPdfSizeEstimateForImagePages(DocumentInfo doc, bool annotateImages)
        {
            double totalSize = 0;

            foreach (PageInfo page in doc.GetPageInfos())
            {
                bool isBW = page.ImageDepth == 1;
                long pageSize = page.ImageDataSize;

                // NOTE: For images with annotations, the resulting PDF
                // will take up a lot more space. Consider: an ascii text file or a BW image may fit
                // 1000 to a page, however, if we burn an annotation on one, the white space outside
                // the annotation ends up in the PDF taking up 2000x more room.
                // 16.58 is basically based off of the ratio of a 1 page BW image file to a 1 page text
                // file with an annotation on it.
                if (isBW && annotateImages && page.GetAnnotations().Count > 0)
                    totalSize += pageSize * 16.58;
                else
                    totalSize += pageSize * 1.14; // NOTE: 1.14 Is based off of a Jpeg converted to PDF's ratio to staring size.
            }

            // The cast truncates the fractional byte of the summed estimate.
            return (long)totalSize;
        }
    }
}
