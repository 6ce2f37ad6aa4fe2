/*
 * Exports a single document to PDF and records the result in m_status. StartExportFunc unpacks a
 * positional ArrayList, waits on the audit reason for the file-export event and reads an optional
 * options dictionary at index 10. ExportAsPdf resolves shortcuts and picks one version when
 * exactly one version number is set. It builds exporter settings through ConfigurePdfExport, then
 * writes the returned bytes to a random file in the temp directory. ConfigurePdfExport merges the
 * page limit, the options dictionary and the user's image export settings into page, layer,
 * redaction, annotation, encryption, PDF/A and watermark choices.
 */
using System;
using PdfExporter91;
using System.Web.SessionState;
using Obnevio.WebAccess.Resources;
using System.Collections;
using LFSO91Lib;
using Obnevio.WebAccess.Common.Util;
using System.Data;
using System.Collections.Generic;
using DocusignIntegration;


namespace Obnevio.WebAccess.Common
{
    public class ExportPdfEntry : ExportEntry
    {
        public override void StartExportFunc(object data)
        {
            try
            {
                ArrayList portinfo = (ArrayList)data;
                LFDatabase db = (LFDatabase)portinfo[0];
                ExportType exportType = (ExportType)portinfo[1];
                string[] EntryIDArray = (string[])portinfo[2];
                int token = (int)portinfo[3];
                HttpSessionState session = (HttpSessionState)portinfo[4];
                string tempDirPath = (string)portinfo[5];
                List<int>[] pageRanges = (List<int>[])portinfo[6];
                string comment = (string)portinfo[7];
                string docusignURL = (string)portinfo[9];

                if (NeedsAuditReason(db, LFSO91Lib.Audit_Event.LFAUDIT_EVENT_FILE_EXPORTED_TO_DISK))
                {
                    WaitOnAuditReason(db);
                }

                Dictionary<string, object> options = null;
                // Index 10 exists only when the list has more than 10 items; with no options,
                // ConfigurePdfExport exports every page up to the limit, without security or an
                // explicit watermark.
                if (portinfo.Count > 10)
                {
                    options = (Dictionary<string, object>)portinfo[10];
                }

                ExportAsPdf(db, EntryIDArray, token, session, tempDirPath, options);
            }
            catch (Exception ex)
            {
                m_status.State = ExportState.FAILED;
                string failMsg = ErrorHandler.Standardize(ex).Message;
                m_status.FailMsg = failMsg;
            }
        }

        private void ExportAsPdf(LFDatabase db, string[] EntryIDArray, int token, HttpSessionState session, string tempDirPath, Dictionary<string, object> options)
        {
            m_status.State = ExportState.EXPORTING;

            // Only the first ID is exported and rights-checked; any further IDs are ignored, and a
            // non-numeric ID throws FormatException.
            int entryID = Int32.Parse(EntryIDArray[0]);

            if (!Security.SecurityUtil.CalculateAllowExport(db, new string[] { EntryIDArray[0] }))
            {
                throw new Exception(StringTable.GetString("NO_EXPORT_RIGHTS_EXCEPTION"));
            }

            ILFEntry entryToExport = db.GetEntryByID(entryID);
            entryToExport = GetReferencedEntry(entryToExport);

            // A null result or any entry that is not a document fails; the thrown DataException
            // reaches StartExportFunc, which rewrites FailMsg using ErrorHandler.Standardize.
            if (entryToExport == null || entryToExport.EntryType != Entry_Type.LFDocument)
            {
                m_status.State = ExportState.FAILED;
                string failMsg = StringTable.GetString("SELECTED_ENTRY_NEITHER_DOCUMENT_NOR_SHORTCUT_ERROR");
                m_status.FailMsg = failMsg;
                throw new DataException(failMsg);
            }

            LFDocument docToExport = (LFDocument)entryToExport;
            ILFDocumentVersion version = null;
            // A version is chosen only when exactly one version number is set and the document is
            // version controlled; otherwise the current pages are exported.
            if (VersionNumbers != null && VersionNumbers.Length == 1 && docToExport.VersionControlInfo.IsVersionControlled)
            {
                ILFVersionHistory versionHistory = docToExport.VersionControlInfo.VersionHistory;
                version = versionHistory.get_VersionByNumber(VersionNumbers[0]);
            }
            //create options
            IExportOptions pdfOptions = ConfigurePdfExport(docToExport, version, options, session);
            var exportOptions = pdfOptions as ExportOptions;
            exportOptions.SetChecksumMismatchDelegate(pdfExporter_ChecksumMismatch, System.IntPtr.Zero);

            //get text-redaction character(s)
            WebAccessSession settingsSession = (session != null ? WebAccessSession.GetSessionObject(session) : WebAccessSession.GetSessionObject());
            UserSettings.UserSettings settings = settingsSession.ConnectionManager.GetUserSettings(db, settingsSession);
            string txtRedactionChars = settings["[SETTINGS]ExportTextRedactChar"];
            // Two characters are always produced: empty gives 'X' and ' ', "#" gives '#' and ' ',
            // "AB" gives 'A' and 'B', and characters beyond the second are not used.
            if (string.IsNullOrEmpty(txtRedactionChars))
            {
                txtRedactionChars = "X ";
            }
            else if (txtRedactionChars.Length < 2)
            {
                txtRedactionChars += " ";
            }
            pdfOptions.SetTextBlackoutCharacters(txtRedactionChars[0], txtRedactionChars[1]);

            //create exporter
            var pdfExporter = new PdfExporter(pdfOptions);
            
            try
            {
                byte[] pdfFile = version == null ? pdfExporter.ExportPages(docToExport) : pdfExporter.ExportVersionPages(version);
                m_filePath = System.IO.Path.Combine(tempDirPath, System.IO.Path.GetRandomFileName());
                // FileMode.Create replaces an existing file with the same name.
                System.IO.FileStream filestream = System.IO.File.Open(m_filePath, System.IO.FileMode.Create);
                filestream.Write(pdfFile, 0, pdfFile.Length);
                filestream.Close();

                // The status becomes EXPORTED before auditing, but if CreateAuditEvent throws, the
                // rethrow makes StartExportFunc mark the export FAILED.
                m_status.State = ExportState.EXPORTED;
                m_name = docToExport.Name;
                m_extension = ".pdf";
                m_mimeType = "application/pdf";

                // audit the export if we are auditing document downloads
                bool auditDocDownload = db.CurrentConnection.get_IsEventClassAudited(Audit_Event_Class.LFAUDIT_EVENT_CLASS_DOCDOWNLOAD);

                if (auditDocDownload)
                {
                    // This is the same list object that ConfigurePdfExport trimmed in place, so
                    // the audit sees the page range after the page limit was applied.
                    List<int> pageRange = options != null && options.ContainsKey("PageRange") ? (List<int>)options["PageRange"] : null;
                    string watermark = options != null && options.ContainsKey("Watermark") ? (string)options["Watermark"] : string.Empty;

                    CreateAuditEvent(docToExport, pageRange, watermark);
                }
            }
            catch (Exception ex)
            {
                // The message is matched exactly, ignoring case, and mapped to the
                // DOCUMENT_NO_IMAGE_ERROR string; other exceptions are rethrown.
                if ("The document has no pages.".Equals(ex.Message, StringComparison.InvariantCultureIgnoreCase))
                {
                    throw new Exception(StringTable.GetString("DOCUMENT_NO_IMAGE_ERROR"));
                }
                else // other errors
                {
                    throw ex;
                }
            }
        }

        //This method configures the PdfExporter object with all of the necessary settings
        private static PdfExporter91.IExportOptions ConfigurePdfExport(LFDocument doc, ILFDocumentVersion version, Dictionary<string, object> options, HttpSessionState session)
        {
            LFSO91Lib.LFDatabase db = doc.Database;
            List<int> pageRange = new List<int>();
            LFDocumentPageStats docPageStats = version == null ? doc.PageStats : version.PageStats;
            //get pageRange
            int maxPageCount = Math.Min(PageLimit, docPageStats.PageCount);
            for (int i = 1; i <= maxPageCount; i++)
            {
                pageRange.Add(i);
            }

            bool useSecurity = false;
            string ownerPassword = string.Empty;
            string userPassword = string.Empty;
            bool textOnly = false;
            string watermark = null;
            if (options != null)
            {
                if (options.ContainsKey("PageRange") && options["PageRange"] != null)
                {
                    pageRange.Clear();
                    // The caller's list replaces the default and is trimmed by count, not by page
                    // number: 20 entries with a cap of 12 become RemoveRange(12, 8), keeping the
                    // first 12 entries.
                    pageRange = (List<int>)options["PageRange"];
                    if (pageRange.Count > maxPageCount)
                    {
                        pageRange.RemoveRange(maxPageCount, pageRange.Count - maxPageCount);
                    }
                }
                if (options.ContainsKey("ForceTextOnly"))
                {
                    textOnly = (bool)options["ForceTextOnly"];
                }
                if (options.ContainsKey("UseSecurity"))
                {
                    useSecurity = (bool)options["UseSecurity"];
                    if (useSecurity)
                    {
                        // When UseSecurity is true, both password keys must be present, or the
                        // lookup throws KeyNotFoundException.
                        ownerPassword = (string)options["OwnerPassword"];
                        userPassword = (string)options["UserPassword"];
                    }
                }
                if (options.ContainsKey("Watermark"))
                {
                    watermark = (string)options["Watermark"];
                }
            }

            //get encryption options
            EncryptionOptions encryptOptions = null;
            if (useSecurity)
            {
                // Encryption always uses the disallow-all permission set, with the given user and
                // owner passwords.
                encryptOptions = new EncryptionOptions(PdfPermissions.PDFPERMISSION_DISALLOWALL, userPassword, ownerPassword);
            }

            //get redaction and annotation behavior from user settings
            WebAccessSession settingsSession = WebAccessSession.GetSessionObject(session);
            UserSettings.UserSettings settings = settingsSession.ConnectionManager.GetUserSettings(db, settingsSession);
            // Any value other than exactly "0", including null, counts as enabled for these three
            // settings.
            bool convertAnnotToVector = !string.Equals(settings["[SETTINGS]ExportImageConvertPdfAnnotations"], "0");
            bool embedRedaction = !string.Equals(settings["[SETTINGS]ExportImageIncludeRedacts"], "0");
            bool embedAnnotations = !string.Equals(settings["[SETTINGS]ExportImageIncludeAnnotations"], "0");

            int bitDepth = 0; // default values

            // Redaction choice: included redactions give EmbedRedactionMarks; otherwise included
            // annotations without vector conversion give IncludeAnnotationsAsImage; otherwise
            // ExcludeAnnotations. For example, redacts "0", annotations "1" and convert "0" give
            // IncludeAnnotationsAsImage.
            PdfExporter91.RedactionOptions redactionLabel = embedRedaction ? RedactionOptions.EmbedRedactionMarks : embedAnnotations && !convertAnnotToVector ? RedactionOptions.IncludeAnnotationsAsImage : RedactionOptions.ExcludeAnnotations;
            PdfExporter91.AnnotationOptions annotationLabel = convertAnnotToVector ? AnnotationOptions.ConvertAnnotationsToVector : AnnotationOptions.ConvertAnnotationsToRaster;
            DocumentLayers documentLayers = DocumentLayers.ExportImageFiles | DocumentLayers.ExportTextFiles;
            // Text-only export keeps only the text layer; otherwise image and text layers are
            // exported, plus missing-text stubs when annotations are included.
            if (textOnly) { documentLayers = DocumentLayers.ExportTextFiles; } //overrides any other setting for layers
            else if (embedAnnotations) { documentLayers |= DocumentLayers.IncludeMissingTextStubs; }
            ExportOptions exportOptions = new ExportOptions(encryptOptions, redactionLabel, annotationLabel);

            exportOptions.Layers = documentLayers;
            exportOptions.BitDepth = bitDepth;
            exportOptions.PagesToExport = pageRange;
            exportOptions.SetPdfConformance(settings.ExportImagePdfA ? PdfConformances.PDFA : PdfConformances.NoConformance);
            // Lossless output is requested only when PDF/A is off, so the PDF/A setting takes
            // precedence.
            exportOptions.SetLossless(!settings.ExportImagePdfA && settings.ExportImagePdfLossless);

            //if the exporter is exporting as a search result or watermark alteration that doesn't need to refer to the server, a watermark spec is passed in manually
            //otherwise it's retrieved from the doc or user settings

            //NEW WATERMARK
            if (!String.IsNullOrEmpty(watermark))
            {
                // A watermark name from the options is loaded as the group watermark of that name,
                // and tokens in its header and footer text are replaced.
                DocumentProcessor91.WatermarkSpecificationClass ws = new DocumentProcessor91.WatermarkSpecificationClass();
                ws.InitializeFromGroupWatermark(watermark, db); //Sets all properties to the group watermark with the same name
                ws.FooterText = SystemTokenReplacer.ReplaceTokensInGroupWatermark(db, ws.FooterText);
                ws.HeaderText = SystemTokenReplacer.ReplaceTokensInGroupWatermark(db, ws.HeaderText);
                exportOptions.AddWatermark(ws);
            }

            LFTagWatermarkListing tagWatermarks = null;
            if (db.Server.HasFeature("Watermark"))
            {
                tagWatermarks = doc.GetTagWatermarks();
                // Tag watermark rows are numbered from 1, and every row adds one watermark built
                // from its tag.
                for (int i = 1; i <= tagWatermarks.RowCount; i++)
                {
                    int tagId = (int)tagWatermarks.get_DatumByColType(i, LFSO91Lib.Tag_Column.LFTAGWATERMARKLISTING_TAGID);
                    DocumentProcessor91.WatermarkSpecificationClass ws = new DocumentProcessor91.WatermarkSpecificationClass();
                    ws.InitializeFromTag(db.GetTagByID(tagId));
                    exportOptions.AddWatermark(ws);
                }
            }

            // User Watermark
            if (string.IsNullOrEmpty(watermark) && (tagWatermarks == null || tagWatermarks.RowCount == 0))
            {
                // The user's optional watermark is added only when there is no explicit watermark
                // and no tag watermarks.
                DocumentProcessor91.WatermarkSpecification ws = GetOptionalExportWatermark(settings, db);
                if (ws != null)
                {
                    exportOptions.AddWatermark(ws);
                }
            }
            // Demo Watermark
            bool iDashboardWatermarking = false;
            // The demo watermark is added on top of any other watermarks when the database has a
            // demo license.
            if (WatermarkSpecHelper.HasDemoLicense(db) || iDashboardWatermarking)
            {
                DocumentProcessor91.WatermarkSpecification demoWatermarkSpec = WatermarkSpecHelper.CreateDemoWatermark();
                exportOptions.AddWatermark(demoWatermarkSpec);
            }

            return exportOptions;
        }
    }
}
