/*
 * Exports a single document, or one of its versions, to a PDF file on a worker operation,
 * reporting progress and state through UpdateStatus. DoWork opens a session from a serialized
 * connection string and resolves the document and the optional version. It then calls
 * ConfigurePdfExporter, which turns the string options into exporter settings, a page list, an
 * optional password and watermarks. Finally it writes a plain or AES-128 encrypted PDF.
 * docExport_PageExported reports each page and passes cancellation to the exporter through
 * StopProcessing. Failures are logged and passed to SetError, and the options are cleared at the
 * end in both cases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.DocumentServices;

namespace Obnevio.Client.ClientHelper
{
    internal class PdfExportHelper : WorkerOperation
    {
        public PdfExportHelper(string operationId)
            : base(operationId)
        {
        }

        protected void docExport_PageExported(object sender, PageExportedEventArgs e)
        {

            // A pending cancel asks the exporter to stop after this page, and the progress message
            // below is still sent.
            if (m_cancel)
            {
                e.StopProcessing = true;
            }

            Dictionary<string, string> response = new Dictionary<string, string>();
            response["MessageType"] = "Progress";
            response["PagesProcessed"] = e.PageIndex.ToString();
            response["TotalPages"] = e.PageCount.ToString();
            // For example, page 3 of 12 gives 25. A page count of zero reports 0 rather than
            // dividing by zero.
            response["Percent"] = (e.PageCount > 0 ? (int)(e.PageIndex * 100f / e.PageCount) : 0).ToString();
            UpdateStatus(response);
        }

        static WatermarkSpecification CreateTagWatermark(TagInfo tag, Session session)
        {
            // Only the tag's own text and layout settings are used; header and footer are left
            // empty.
            WatermarkSpecification wm = new Obnevio.DocumentServices.WatermarkSpecification();
            wm.Position = tag.WatermarkPosition;
            wm.Span = tag.WatermarkTextSize;
            wm.Angle = tag.WatermarkRotationAngle;
            wm.HeaderText = "";
            wm.HeaderScale = 0;
            wm.FooterText = "";
            wm.FooterScale = 0;
            wm.Text = tag.WatermarkText;
            wm.Intensity = tag.WatermarkIntensity;
            return wm;
        }

        // This x/y is what Group Watermarks are using
        // Values as as follow:
        // 0 1 2
        // 3 4 5
        // 6 7 8
        static WatermarkPosition ConvertPosition(int x, int y)
        {
            // For example, x = 2, y = 1 gives 5, the middle-right cell.
            return (WatermarkPosition)(y * 3 + x);
        }

        static WatermarkSpecification CreateGroupWatermark(string text, Session session, Dictionary<string, string> options)
        {
            RepositoryOptions rOptions = new RepositoryOptions(session);
            WatermarkSpecification wm = new Obnevio.DocumentServices.WatermarkSpecification();
            // Layout, header and footer come from the repository-wide options; only the text and
            // intensity come from the caller.
            wm.HeaderScale = rOptions.WatermarkHeaderPointSize;
            wm.FooterScale = rOptions.WatermarkFooterPointSize;
            wm.HeaderText = rOptions.WatermarkHeader;
            wm.FooterText = rOptions.WatermarkFooter;
            wm.Span = rOptions.WatermarkPointSize;
            wm.Angle = rOptions.WatermarkRotationAngle;
            wm.Text = text;
            wm.Position = ConvertPosition(rOptions.WatermarkXPosition, rOptions.WatermarkYPosition);
            // Throws when the options have no WatermarkIntensity or it is not a number, which
            // aborts the export in DoWork.
            wm.Intensity = Int32.Parse(options["WatermarkIntensity"]);
            return wm;
        }

        private static bool GetOptionalExportWatermark(Session session, Dictionary<string, string> options, out WatermarkSpecification ws)
        {
            ws = null;

            // Used only when the flag is exactly "1".
            if (options.ContainsKey("HasOptionalWatermark") && options["HasOptionalWatermark"] == "1")
            {
                try
                {
                    // Set before any parsing, so a failure can leave ws partly filled. Callers
                    // must rely on the return value only.
                    ws = new Obnevio.DocumentServices.WatermarkSpecification();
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
                catch (Exception)
                {
                }
            }

            return false;
        }

        public static string ReplaceTokensInGroupWatermark(Session sess, int entryId, string origText)
        {
            try
            {
                // Null or empty header or footer text is returned without a session lookup.
                if (string.IsNullOrEmpty(origText))
                {
                    return origText;
                }
                string watermarkText = string.Copy(origText);

                TokenSubstituter tokenSubstituter = new TokenSubstituter(sess);
                tokenSubstituter.RegisterSystemTokens();
                ITokenSubstitutionContext context = null;

                try
                {   
                    // If the entry lookup fails, context stays null and substitution is still
                    // tried without it.
                    context = TokenSubstituter.GetDefaultContext(Entry.GetEntryInfo(entryId, sess));
                }
                catch (Exception)
                {
                   //isVolume means we don't have a template substitution context
                    //which suppports %tm_*
               
                }

                try
                {
                    // Substitution failures keep the copied text unchanged.
                    watermarkText = tokenSubstituter.SubstituteTokens(watermarkText, context, sess.GetSessionLocale());
                }
                catch (Exception)
                {
                }

                return watermarkText;
            }
            catch (Exception)
            {
                // Any other failure returns the caller's text unchanged, so a watermark is never
                // lost to token errors.
                return origText;
            }
        }

        public static WatermarkSpecification CreateDemoWatermark(string demoLicenseString)
        {
            WatermarkSpecification wm = new Obnevio.DocumentServices.WatermarkSpecification();
            // Fixed layout: bottom centre, no rotation, no header or footer. Intensity is not set
            // here.
            wm.Position = WatermarkPosition.BottomCenter;
            wm.Span = 50;
            wm.Angle = 0;
            wm.HeaderText = "";
            wm.HeaderScale = 0;
            wm.FooterText = "";
            wm.FooterScale = 0;
            wm.Text = demoLicenseString;
            return wm;
        }

        /// <summary>
        /// The options Pages, Password, Watermark, PdfAnnotations, ApplyRedactions,
        /// IncludeAnnotations, IncludeText, PdfA, BlackoutCharacter and DemoLicense are read by
        /// indexer, so a missing one throws. Lossless, ImageQuality and ServerFeatures are
        /// optional. A flag is off only when it is "0".
        /// </summary>
        private static Obnevio.DocumentServices.PdfExportOptions ConfigurePdfExporter(DocumentExporter docExp, int entryId, DocumentInfo doc, DocumentVersion version, Dictionary<string, string> options, out string password, out List<int> exportPages)
        {
            Session session = doc.Session;

            password = null;
            // The page count comes from the selected version when there is one, otherwise from the
            // current document.
            DocumentStatistics stats = version == null ? doc.GetStatistics() : version.GetStatistics();
            exportPages = null;
            if (!string.IsNullOrEmpty(options["Pages"]))
            {
                exportPages = new List<int>();
                // "1,3,5" gives pages 1, 3 and 5 in that order. An entry such as "2-4" makes
                // Int32.Parse throw.
                foreach (string str in options["Pages"].Split(new char[] { ',' }))
                {
                    exportPages.Add(Int32.Parse(str));
                }
            }
            else
            {
                exportPages = new List<int>();
                // With no page list, every page from 1 to PageCount is exported.
                for (int i = 1; i <= stats.PageCount; i++)
                {
                    exportPages.Add(i);
                }
            }

            if (!string.IsNullOrEmpty(options["Password"]))
            {
                password = options["Password"];
            }

            string globalWatermarkStr = options["Watermark"];
            bool addAnnotations = options["PdfAnnotations"] != "0";
            bool applyRedactions = options["ApplyRedactions"] != "0";
            bool includeAnnotations = options["IncludeAnnotations"] != "0";
            bool includeText = options["IncludeText"] != "0";
            bool pdfA = options["PdfA"] != "0";
            bool lossless = false;
            if (options.ContainsKey("Lossless"))
            {
                lossless = options["Lossless"] != "0";
            }
            // Defaults to 75 when ImageQuality is absent; Lossless overrides it with 100.
            int imageQuality = 75;
            if (options.ContainsKey("ImageQuality"))
            {
                imageQuality = Int32.Parse(options["ImageQuality"]);
            }

            Obnevio.DocumentServices.PdfExportOptions exportOpts = PdfExportOptions.None;
            docExp.IncludeAnnotations = includeAnnotations;

            docExp.BlackoutRedactions = applyRedactions;

            if (!includeAnnotations)
            {
                List<AnnotationType> annoTypesList = new List<AnnotationType>();
                foreach (AnnotationType annoType in Enum.GetValues(typeof(AnnotationType)))
                {
                    // When annotations are left out, every annotation type is excluded except
                    // redactions that are being applied, so blackouts still appear.
                    if (annoType != AnnotationType.Redaction || !applyRedactions)
                    {
                        annoTypesList.Add(annoType);
                    }
                }
                AnnotationType[] annoTypesArray = new AnnotationType[annoTypesList.Count];
                annoTypesList.CopyTo(annoTypesArray);
                docExp.ExcludedAnnotationTypes = annoTypesArray;
            }

            // Only the first character is used; an empty value throws.
            docExp.RedactionCharacter = options["BlackoutCharacter"][0];

            if (includeText)
            {
                exportOpts |= PdfExportOptions.IncludeText;
            }

            if (!addAnnotations)
            {
                exportOpts |= PdfExportOptions.SuppressPdfAnnotations;
            }

            if (pdfA)
            {
                exportOpts |= PdfExportOptions.ConvertToPdfa;
            }

            if (!string.IsNullOrEmpty(globalWatermarkStr))
            {
                WatermarkSpecification ws = CreateGroupWatermark(globalWatermarkStr, session, options);
                // Tokens in the repository header and footer are replaced for this entry; the body
                // text is used as given.
                ws.FooterText = ReplaceTokensInGroupWatermark(session, entryId, ws.FooterText);
                ws.HeaderText = ReplaceTokensInGroupWatermark(session, entryId, ws.HeaderText);
                docExp.Watermarks.Add(ws);
            }


            // Lookup Watermarks
            TagWatermarkCollection tws = null;
            bool watermarkFeature = false;
            if (options.ContainsKey("ServerFeatures"))
            {
                // When ServerFeatures is supplied, its text is searched for "Watermark" and the
                // server is not queried.
                watermarkFeature = options["ServerFeatures"].Contains("Watermark");
            }
            else
            {
                try
                {
                    watermarkFeature = session.Repository.GetServer().Features.Contains("Watermark");
                }
                catch (System.Exception ex)
                {
                    // If the server query fails, the failure is logged and tag watermarks are
                    // skipped.
                    Logger.Log(ex, Logger.LogLevel.Informational);
                }
            }

            if (watermarkFeature)
            {
                tws = doc.GetTagWatermarks();
                // Each tag watermark on the document adds one watermark, built from that tag's
                // settings.
                foreach (var tagInfo in
                    from wm in tws
                    select Tag.GetInfo(wm.TagId, session))
                {
                    WatermarkSpecification ws = CreateTagWatermark(tagInfo, session);
                    docExp.Watermarks.Add(ws);
                }
            }

            // If there was no group watermark and no tag watermarks, still export any optional watermarks.
            if (string.IsNullOrEmpty(globalWatermarkStr))
            {
                // A missing or empty tag collection both count as no tag watermarks.
                if (tws == null || tws.Count == 0)
                {
                    WatermarkSpecification ws;
                    if (GetOptionalExportWatermark(session, options, out ws))
                    {
                        docExp.Watermarks.Add(ws);
                    }
                }
            }


            // The demo watermark is added last, on top of any others.
            if (options["DemoLicense"] != "0")
            {
                WatermarkSpecification ws = CreateDemoWatermark(options["DemoLicenseString"]);
                docExp.Watermarks.Add(ws);
            }

            // Lossless forces quality 100; otherwise the chosen or default quality applies.
            docExp.CompressionQuality = lossless ? 100 : imageQuality;

            return exportOpts;
        }

        public override void DoWork()
        {
            try
            {
                Dictionary<string, string> response = new Dictionary<string, string>();
                // Reports Running before any option is checked, so a failure below still follows a
                // Running message.
                response["MessageType"] = "State";
                response["State"] = "Running";
                UpdateStatus(response);

                DocumentExporter docExporter = new DocumentExporter();

                // SuperCompression is read by indexer, so it must be present.
                if (m_options["SuperCompression"] != "0")
                {
                    docExporter.SetImageDecompositionHelper(new Obnevio.PdfServices.PdfCompressionEngine());
                }

                docExporter.PageExported += new DocumentExporter.PageExportedEventHandler(docExport_PageExported);

                if (!m_options.ContainsKey("SerializedConnection"))
                {
                    throw new Exception("Serialized connection not specified");
                }
                Session session = Session.CreateFromSerializedLFConnectionString(m_options["SerializedConnection"]);
                // Auto-reconnect is turned off for this session, so a dropped connection fails the
                // export instead of reconnecting.
                session.AutoReconnect = false;

                if (!m_options.ContainsKey("DocumentID"))
                {
                    throw new Exception("DocumentID not specified");
                }
                if (!m_options.ContainsKey("OutputPath"))
                {
                    throw new Exception("Output path not specified");
                }

                int docId = Int32.Parse(m_options["DocumentID"]);

                DocumentInfo docInfo = Document.GetDocumentInfo(docId, session);
                IDocumentContents source = docInfo;

                DocumentVersion docVer = null;

                if (m_options.ContainsKey("Version"))
                {
                    // The version whose number matches becomes the export source. If none matches,
                    // the current document is exported and docVer stays null, so page counts also
                    // come from the document.
                    foreach (DocumentVersion curVer in docInfo.GetVersionHistory())
                    {
                        if (curVer.Version == Int32.Parse(m_options["Version"]))
                        {
                            docVer = curVer;
                            source = docVer;
                        }
                    }
                }

                string password;
                List<int> pages;
                Obnevio.DocumentServices.PdfExportOptions exportOptions = ConfigurePdfExporter(docExporter, docId, docInfo, docVer, m_options, out password, out pages);

                // A password switches the export to an AES-128 encrypted PDF.
                if (string.IsNullOrEmpty(password))
                {
                    docExporter.ExportPdf(source, new PageSet(pages), exportOptions, m_options["OutputPath"]);
                }
                else
                {
                    docExporter.ExportEncryptedPdf(source, new PageSet(pages), exportOptions, password, PdfEncryption.Aes128, m_options["OutputPath"]);
                }

                // Reuses the earlier dictionary, so only MessageType and State are sent.
                response["MessageType"] = "State";
                response["State"] = "Done";
                UpdateStatus(response);
            }
            catch (Exception e)
            {
                Logger.Log(e, Logger.LogLevel.Informational);
                // Since this single PDF isn't part of the forms/hdf processes, just run on a worker thread, 
                // we won't (currently) have code to catch/handle the exceptions at a higher level.
                SetError(e);
            }
            // Runs after success and after errors alike, so the options, including the connection
            // string and password, do not outlive the run.
            m_options.Clear();
        }
    }
}
