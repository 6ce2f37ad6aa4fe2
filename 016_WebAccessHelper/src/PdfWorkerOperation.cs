/*
 * Exports repository documents to PDF, to their native electronic format, or to PDF through an
 * external Office converter process, for worker operations that report progress and can be
 * cancelled. ExportPdf picks the requested version and passes the exporter to
 * ConfigurePdfExporter. ConfigurePdfExporter reads the operation's string options to pick pages,
 * set redaction and annotation handling, add watermarks and set compression, then returns the PDF
 * flag set. ExportOfficeDoc first writes the native file to a temporary path through ExportEdoc,
 * then polls the converter process until it reports Done or an error. DeserializeSession rebuilds
 * the repository session from the base64 "Session" option.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Obnevio.RepositoryAccess;
using Obnevio.DocumentServices;
using Obnevio.PdfServices;
using System.IO;
using Web.Util.Security;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography.X509Certificates;
using OfficePdfConverter;

namespace WebAccessHelper
{
    /// <summary>
    /// This class contains shared logic used by Worker operations available in WebAccessHelper
    /// </summary>
    abstract public class PdfWorkerOperation : WorkerOperation
    {
        /// <summary>
        /// Created and initialized on the first DeserializeSession call, then reused by later calls
        /// on the same instance.
        /// </summary>
        private ValidSerializationBinder m_sessionBinder;

        /// <summary>
        /// Constructs the PdfWorkerOperation
        /// </summary>
        public PdfWorkerOperation(string operationId)
            : base(operationId)
        {
        }

        /// <summary>
        /// Event handler for when a single page is exported. Responsible for updating the worker operation so the caller can view
        /// the progress.
        /// </summary>
        protected void docExport_PageExported(object sender, PageExportedEventArgs e)
        {
            // Cancellation only asks the exporter to stop; the progress message below is still
            // posted for this page.
            if (m_cancel)
            {
                e.StopProcessing = true;
            }
            Dictionary<string, string> retVal = new Dictionary<string, string>();
            retVal["MessageType"] = "Progress";
            retVal["PagesProcessed"] = e.PageIndex.ToString();
            retVal["TotalPages"] = e.PageCount.ToString();
            // Integer percent of pages done, e.g. PageIndex 3 of PageCount 12 gives 300 / 12 = 25;
            // a zero PageCount reports 0 so there is no division by zero.
            retVal["Percent"] = (e.PageCount > 0 ? (int)((((float)e.PageIndex) * 100) / e.PageCount) : 0).ToString();
            UpdateStatus(retVal);
        }

        /// <summary>
        /// Builds a watermark from a tag's own settings, with no header or footer text.
        /// </summary>
        private static Obnevio.DocumentServices.WatermarkSpecification CreateTagWatermark(TagInfo tag, Session session)
        {
            Obnevio.DocumentServices.WatermarkSpecification w = new Obnevio.DocumentServices.WatermarkSpecification();
            w.Position = tag.WatermarkPosition;
            w.Span = tag.WatermarkTextSize;
            w.Angle = tag.WatermarkRotationAngle;
            w.HeaderText = "";
            w.HeaderScale = 0;
            w.FooterText = "";
            w.FooterScale = 0;
            w.Text = tag.WatermarkText;
            // A tag intensity of zero or less falls back to 30.
            w.Intensity = (tag.WatermarkIntensity > 0 ? tag.WatermarkIntensity : 30);
            return w;
        }

        /// <summary>
        /// Extensions are compared without a leading dot.
        /// </summary>
        private static readonly string[] ConvertibleExtensions = new string[] { "docx", "doc" };

        /// <summary>
        /// Checks if an extension can be converted with the office converter
        /// </summary>
        protected static bool IsConvertibleExtension(string fileExtension)
        {
            // Case-insensitive exact match, so "DOCX" matches but ".docx" and "docm" do not.
            return ConvertibleExtensions.Any(ext => String.Compare(ext, fileExtension, StringComparison.InvariantCultureIgnoreCase) == 0);
        }

        /// <summary>
        /// Convert a grid position to a watermark position
        /// </summary>
        /// <param name="x">0 to 2, left to right</param>
        /// <param name="y">0 to 2, top to bottom</param>
        private static Obnevio.RepositoryAccess.WatermarkPosition ConvertPosition(int x, int y)
        {
            // Row-major index on a 3x3 grid, e.g. x = 1, y = 2 gives 2 * 3 + 1 = 7, cast directly
            // to the enum.
            return (Obnevio.RepositoryAccess.WatermarkPosition)(y * 3 + x);
        }

        /// <summary>
        /// Builds the group watermark from repository-wide settings, with only the text and
        /// intensity taken from the caller.
        /// </summary>
        private static WatermarkSpecification CreateGroupWatermark(string text, Session session, Dictionary<string, string> options)
        {
            RepositoryOptions o = new RepositoryOptions(session);
            WatermarkSpecification w = new WatermarkSpecification();
            w.HeaderScale = o.WatermarkHeaderPointSize;
            w.FooterScale = o.WatermarkFooterPointSize;
            w.HeaderText = o.WatermarkHeader;
            w.FooterText = o.WatermarkFooter;
            w.Span = o.WatermarkPointSize;
            w.Angle = o.WatermarkRotationAngle;
            w.Text = text;
            w.Position = ConvertPosition(o.WatermarkXPosition, o.WatermarkYPosition);
            // A missing or non-numeric "WatermarkIntensity" option throws out of this method and
            // out of ConfigurePdfExporter.
            w.Intensity = int.Parse(options["WatermarkIntensity"]);
            return w;
        }

        /// <summary>
        /// Get the custom Web Access set optional watermark as specified by the caller
        /// </summary>
        private static bool GetOptionalExportWatermark(Session session, Dictionary<string, string> options, out WatermarkSpecification ws)
        {
            ws = null;
            // Only the exact value "1" enables it. Any missing key or parse failure below is
            // logged, and false is returned; ws may then be a partly filled object, so callers
            // must rely on the return value.
            if (options.ContainsKey("HasOptionalWatermark") && options["HasOptionalWatermark"] == "1")
            {
                try
                {
                    ws = new WatermarkSpecification();
                    ws.Text = options["OptionalWatermarkText"];
                    ws.Position = ConvertPosition(int.Parse(options["OptionalWatermarkXPos"]), int.Parse(options["OptionalWatermarkYPos"]));
                    ws.Angle = int.Parse(options["OptionalWatermarkRotation"]);
                    ws.Span = int.Parse(options["OptionalWatermarkSize"]);
                    ws.HeaderScale = 0;
                    ws.HeaderText = "";
                    ws.FooterScale = 0;
                    ws.FooterText = "";
                    ws.Intensity = int.Parse(options["OptionalWatermarkIntensity"]);
                    return true;
                }
                catch (Exception e)
                {
                    // A bad optional watermark is logged and skipped, so the export continues
                    // without it.
                    Logger.Log(e,Logger.LogLevel.Informational);
                }
            }
            return false;
        }


        /// <summary>
        /// Replace the field value tokens with entry value. If a value token does not exist, it is unmodified. 
        /// </summary>
        /// <param name="sess">Repository session</param>
        /// <param name="rootContext">Entry to map tokens to</param>
        /// <param name="origText">Text of PDF Stamp</param>
        /// <returns>Stamp text with tokens replaced by field values</returns>
        public static string ReplaceTokensInGroupWatermark(Session sess, EntryInfo rootContext, string origText)
        {
            try
            {
                // Null or empty text is returned unchanged without creating a substituter.
                if (string.IsNullOrEmpty(origText))
                {
                    return origText;
                }

                // create substituter
                string retVal = string.Copy(origText);
                TokenSubstituter substituter = new TokenSubstituter(sess);
                substituter.RegisterSystemTokens();

                /// For each token, get its value from entry
                ITokenSubstitutionContext context = null;

                // When no default context can be built, context stays null and substitution still
                // runs with system tokens only.
                try {
                   
                     context = TokenSubstituter.GetDefaultContext(rootContext);
                } 
                catch (Exception) 
		{
                    /// No current node, such as during save. 
                }

                try
		 {
                    // If substitution fails, retVal still holds the unmodified copy, which is then
                    // returned.
                    retVal = substituter.SubstituteTokens(retVal, context, sess.GetSessionLocale());
                }
                catch (Exception e)
                {
                    Logger.Log(e, Logger.LogLevel.Informational);
                }
		return retVal;
            }
            catch (Exception e)
            {
                // Any other failure, such as building the substituter, also yields the original
                // text.
                Logger.Log(e, Logger.LogLevel.Informational);
                return origText;
            }
        }

        /// <summary>
        /// Fixed watermark for demo licenses: the given text at intensity 30 and span 50, with no
        /// header or footer.
        /// </summary>
        public static Obnevio.DocumentServices.WatermarkSpecification CreateDemoWatermark(string demoLicenseString)
        {
            Obnevio.DocumentServices.WatermarkSpecification ws = new Obnevio.DocumentServices.WatermarkSpecification();
            // Per ConvertPosition's grid, column 1 and row 2 are the middle column of the bottom
            // row.
            ws.Position = ConvertPosition(1, 2);
            ws.Span = 50;
            ws.Angle = 0;
            ws.HeaderText = "";
            ws.HeaderScale = 0;
            ws.FooterText = "";
            ws.FooterScale = 0;
            ws.Text = demoLicenseString;
            ws.Intensity = 30;
            return ws;
        }

        /// <summary>
        /// Applies the worker options to docExp and returns the PDF flags. Through the out
        /// parameters it returns the password (null or empty means no encryption) and the 1-based
        /// page list to export.
        /// </summary>
        private Obnevio.DocumentServices.PdfExportOptions ConfigurePdfExporter(Obnevio.DocumentServices.DocumentExporter docExp, Obnevio.RepositoryAccess.DocumentInfo doc, DocumentVersion version, out string password, out List<int> exportPages)
        {
            password = null;
            Session s = doc.Session;
            // Page count comes from the selected version when one was found, otherwise from the
            // current document.
            DocumentStatistics docInfo = (version == null ? doc.GetStatistics(): version.GetStatistics());
            exportPages = null;

            // enumerate options

            string pagesToExport = GetStringOptionValue("Pages");
            // "Pages" is a comma-separated list of page numbers, e.g. "1,3,5" gives [1, 3, 5].
            // Order and duplicates are kept as given, and a non-numeric entry throws
            // FormatException.
            if (!string.IsNullOrEmpty(pagesToExport))
            {
                exportPages = new List<int>();
                string[] arr = pagesToExport.Split(',');

                foreach (string s1 in arr)
                {
                    exportPages.Add(int.Parse(s1));
                }
            }
            else
            {
                // With no page list, every page from 1 through PageCount is exported; a zero page
                // count gives an empty list.
                exportPages = new List<int>();
                for (int idx = 1; idx <= docInfo.PageCount; idx++)
                {
                    exportPages.Add(idx);
                }
            }

            password = GetStringOptionValue("Password");
            string watermarkText = GetStringOptionValue("Watermark");
            // These flags are on for any value other than "0".
            bool pdfAnnotations = GetStringOptionValue("PdfAnnotations") != "0";
            bool applyRedactions = (GetStringOptionValue("ApplyRedactions") != "0");
            bool includeAnnotations = (GetStringOptionValue("IncludeAnnotations") != "0");
            bool includeText = (GetStringOptionValue("IncludeText") != "0");
            bool pdfA = GetStringOptionValue("PdfA") != "0";
            // Lossless overrides ImageQuality further down by forcing compression quality 100.
            bool lossless = GetBooleanOptionValue("Lossless");
            int imageQuality = GetIntOptionValue("ImageQuality");

            // Default to not setting bit depth.
            int maxBitDepth = GetIntOptionValue("MaxBitDepth", 0);

            PdfExportOptions exportOptions = (PdfExportOptions)0;

            docExp.IncludeAnnotations = includeAnnotations;

            docExp.BlackoutRedactions = applyRedactions;

            // When annotations are excluded, every annotation type is listed. Redactions are the
            // exception when they are to be applied, so the blackout can still use them.
            if (!includeAnnotations)
            {
                List<AnnotationType> annotationsToExclude = new List<AnnotationType>();
                foreach (AnnotationType t in Enum.GetValues(typeof(AnnotationType)))
                {
                    if (t == AnnotationType.Redaction && applyRedactions)
                        continue; //don't exclude redactions if they're supposed to be applied

                    annotationsToExclude.Add(t);
                }
                AnnotationType[] excludedTypes = new AnnotationType[annotationsToExclude.Count];
                annotationsToExclude.CopyTo(excludedTypes);
                docExp.ExcludedAnnotationTypes = excludedTypes;
            }

            docExp.RedactionCharacter = GetStringOptionValue("BlackoutCharacter")[0];

            if (includeText)
                exportOptions |= PdfExportOptions.SuppressNoText;

            if (!pdfAnnotations)
                exportOptions |= PdfExportOptions.Suppress3dAnnotations;

            if (pdfA)
                exportOptions |= Obnevio.DocumentServices.PdfExportOptions.PdfA;

            // The group watermark is added first; only its header and footer get token
            // substitution, using the current document as context.
            if (!string.IsNullOrEmpty(watermarkText))
            {
                Obnevio.DocumentServices.WatermarkSpecification ws = CreateGroupWatermark(watermarkText, s, m_options);

                ws.FooterText = ReplaceTokensInGroupWatermark(s,doc, ws.FooterText);
                ws.HeaderText = ReplaceTokensInGroupWatermark(s,doc, ws.HeaderText);

                docExp.Watermarks.Add(ws);
            }

            // add tags
            TagWatermarkCollection tws = null;
            bool watermarkFeatureEnabled = false;
            // A "ServerFeatures" option lets the caller supply the feature list and skip the
            // server query; the check is a substring match on that string.
            if (m_options.ContainsKey("ServerFeatures"))
            {
                watermarkFeatureEnabled = m_options["ServerFeatures"].Contains("Watermark");
            }
            else
            {
                try
                {
                    // If the server cannot be queried, the failure is logged and tag watermarks
                    // stay disabled.
                    watermarkFeatureEnabled = s.Repository.GetServer().Features.Contains("Watermark");
                }
                catch (Exception e)
                {
                    Logger.Log(e, Logger.LogLevel.Informational);
                }
            }

            // Each tag watermark on the document adds one more watermark, looked up by tag id.
            if (watermarkFeatureEnabled)
            {
                tws = doc.GetTagWatermarks();
                foreach (int tagId in (from wm in tws select wm.TagId))
                {
                    // construct watermark
                    Obnevio.DocumentServices.WatermarkSpecification ws = CreateTagWatermark(Tag.GetInfo(tagId, s), s);
                    docExp.Watermarks.Add(ws);
                }
            }


            // optional web access watermark (custom watermark)
            if (string.IsNullOrEmpty(watermarkText))
            {
                // The optional watermark is used only when there is no group watermark and no tag
                // watermark; tws is still null here when the feature is disabled.
                if (tws == null || tws.Count == 0)
                {
                    Obnevio.DocumentServices.WatermarkSpecification ws;

                    if (GetOptionalExportWatermark(s, m_options, out ws))
                    {
                        docExp.Watermarks.Add(ws);
                    }
                }
            }
            // The demo watermark is added whenever "DemoLicense" is anything but "0", on top of
            // any other watermarks.
            if (GetStringOptionValue("DemoLicense") != "0")
            {
                Obnevio.DocumentServices.WatermarkSpecification ws = CreateDemoWatermark(GetStringOptionValue("DemoLicenseString"));

                docExp.Watermarks.Add(ws);
            }

            docExp.CompressionQuality = (lossless ? 100 : imageQuality);

            // The default of 0 leaves the exporter's bits per pixel unchanged.
            if (maxBitDepth > 0)
            {
                docExp.BitsPerPixel = maxBitDepth;
            }

            return exportOptions;
        }

        protected static void EnablePdfSupercompression(DocumentExporter docExp)
        {
            docExp.SetImageDecompositionHelper(new PdfCompressionEngine());
        }

        /// <summary>
        /// Deserializes the session from the serialized options in the Worker Operation.
        /// </summary>
        protected Session DeserializeSession()
        {
            Session s;
            // The session arrives base64-encoded and is restored with BinaryFormatter, resolving
            // types through m_sessionBinder.
            using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(m_options["Session"])))
            {
                BinaryFormatter f = new BinaryFormatter();
                if (m_sessionBinder == null)
                {
                    m_sessionBinder = new ValidSerializationBinder();
                    m_sessionBinder.Initialize();
                }
                f.Binder = m_sessionBinder;
                s = (Session)f.Deserialize(ms);
            }
            return s;
        }

        protected void ExportPdf(DocumentExporter docExp, DocumentInfo doc, int versionNum, string outputPath)
        {
            // get document contents

            IDocumentContents contents = (IDocumentContents)doc;

            // A positive versionNum selects that entry from the version history. If none matches,
            // the current contents are exported and version stays null, so ConfigurePdfExporter
            // reads statistics from the document.
            DocumentVersion version = null;
            if (versionNum > 0)
            {
                foreach (IDocumentVersion v in doc.GetVersionHistory())
                {
                    DocumentVersion dv = (DocumentVersion)v;
                    if (dv.Version == versionNum)
                    {
                        version = dv;
                        contents = (IDocumentContents)version;
                    }
                }
            }

            // configure the exporter

            string password;
            List<int> exportPages;
            // The exporter must be configured before exporting, because watermarks, redaction
            // settings and compression are set on docExp itself.
            PdfExportOptions exportOptions = ConfigurePdfExporter(docExp, doc, version, out password, out exportPages);

            // export the pdf


            if (string.IsNullOrEmpty(password))
            {
                // With a password, the else branch writes the same pages and flags as a
                // Standard128-encrypted PDF instead.
                docExp.ExportPdf(contents, new PageSet(exportPages), exportOptions, outputPath);
            }
            else
            {
                // encrypt the pdf
                docExp.ExportEncryptedPdf(contents, new PageSet(exportPages), exportOptions, password, PdfEncryption.Standard128, outputPath);
            }
        }

        /// <summary>
        /// Writes the document, or the requested version when versionNum is positive and found, in
        /// its native electronic format to outputPath.
        /// </summary>
        protected void ExportEdoc(DocumentExporter docExp, DocumentInfo doc, int versionNum, string outputPath)
        {
            // get document contents
            IDocumentContents contents = (IDocumentContents)doc;
            // If several history entries carry the same version number, the last one wins.
            if (versionNum > 0)
            {
                foreach (IDocumentVersion v in doc.GetVersionHistory())
                {
                    DocumentVersion dv = (DocumentVersion)v;
                    if (dv.Version == versionNum)
                    {
                        contents = (IDocumentContents)dv;
                    }
                }
            }
            docExp.ExportElecDoc(contents, outputPath);
        }

        /// <summary>
        /// Exports a document to PDF using Office Document Converter. This first exports to Doc/XLS via ExportElecDoc
        /// in the Repository API. The converter will convert that file to PDF.
        /// </summary>
        protected void ExportOfficeDoc(DocumentInfo doc, int versionNum, string outputPath)
        {

            // get a temp name for the exported file
            string nativeOut = Path.GetTempFileName();

            // The finally block deletes the temporary native file on every exit path, including a
            // successful return.
            try
            {

                // Convert with repository

                DocumentExporter docExp = new DocumentExporter();
                // The native file is written to the temporary path and becomes the converter's
                // input.
                ExportEdoc(docExp, doc, versionNum, nativeOut);

                Dictionary<string, string> args = new Dictionary<string, string>();
                args["InputPath"] = nativeOut;
                args["OutputPath"] = outputPath;

                // Proxy to OfficePdfConverter.exe in the application directory, sharing the logger
                // settings and the worker operation limit.
                IOfficePdfConverterService proxy = OfficePdfConverter.OfficePdfConverterClient.GetHelperProxy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OfficePdfConverter.exe"), Logger.GetLogSettings(), WorkerOperation.g_operationLimit, true);

                // The converter runs asynchronously. A reply with an OperationID means it started;
                // otherwise the reply may carry an ErrorMessage.
                Dictionary<string, string> retval = proxy.BeginOperation("ConvertToPdf", args);

                string oid;
                if (retval.TryGetValue("OperationID", out oid))
                {
                    string errorMessage, messageType, state, extendedErrorInfo;
                    do
                    {
                        // Polls once per second. A "Done" state returns at once, and a non-empty
                        // ErrorMessage ends the loop; otherwise polling continues.
                        System.Threading.Thread.Sleep(1000);
                        Dictionary<string, string> stat = proxy.GetOperationStatus(oid);

                        stat.TryGetValue("ErrorMessage", out errorMessage);

                        stat.TryGetValue("ExtendedErrorInfo", out extendedErrorInfo);

                        stat.TryGetValue("MessageType", out messageType);

                        stat.TryGetValue("State", out state);

                        if (state == "Done")
                        {
                            return;
                        }

                    } while (string.IsNullOrEmpty(errorMessage));

                    // The logged text adds ExtendedErrorInfo on a new line, but the thrown
                    // exception carries only ErrorMessage.
                    string message = errorMessage;


                    if (!string.IsNullOrEmpty(extendedErrorInfo))
                    {
                        message += "\r\n" + extendedErrorInfo;
                    }

                    Logger.Log(message, Logger.LogLevel.Important);

                    // Gather message and include in exception.
                    throw new Exception(errorMessage);
                }
                else
                {
                    // A reply with no OperationID fails with the converter's ErrorMessage, or with
                    // a fixed message when none is given.
                    string errorMessage;
                    //Gather error message and include in exception.
                    retval.TryGetValue("ErrorMessage", out errorMessage);

                    // Unknown error. 
                    throw new Exception(errorMessage ?? "OfficePDFConverter returned neither OperationID nor error.");
                }

            }
            finally
            {
                //Cleanup files
                if (File.Exists(nativeOut))
                {
                    // Deletion failures are only logged so they do not hide the result or the
                    // exception already in flight.
                    try
                    {
                        File.Delete(nativeOut);
                    }
                    catch (Exception e)
                    {
                        Logger.Log(e, Logger.LogLevel.Informational);
                    }
                }
            }
        }
    }
}
