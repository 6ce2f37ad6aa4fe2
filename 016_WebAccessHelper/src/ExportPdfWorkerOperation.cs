/*
 * Exports one repository document to an output path as a worker operation, reporting Running and
 * then Done through status messages. DoWork reads its inputs from m_options: Session, DocumentID,
 * OutputPath, and the optional Version, PreferredSource and SuperCompression. It loads the
 * document info, then sends the document either to ExportOfficeDoc or to a page-export path on a
 * DocumentExporter. Any exception is logged and handed to SetError instead of propagating, and the
 * options are cleared whether the run succeeded or failed.
 */
using System;
using System.Collections.Generic;
using Obnevio.RepositoryAccess;
using Obnevio.DocumentServices;

namespace WebAccessHelper
{
    public class ExportPdfWorkerOperation: PdfWorkerOperation
    {
        public ExportPdfWorkerOperation(string operationId): base(operationId)
        {
        }

        public override void DoWork()
        {
            try
            {
                // Set the state to running
                Dictionary<string, string> statusMessage = new Dictionary<string, string>();
                statusMessage["MessageType"] = "State";
                statusMessage["State"] = "Running";
                // Running is sent before any option is checked, so a run that fails on a missing
                // option still reports Running first.
                UpdateStatus(statusMessage);

                DocumentExporter docExport = new DocumentExporter();
                // SuperCompression must be present in the options because it is indexed directly;
                // any value other than "0" turns supercompression on.
                if (m_options["SuperCompression"] != "0")
                {
                    EnablePdfSupercompression(docExport);
                }
                // The handler is attached before any export starts, so page events raised during
                // ExportPdf reach docExport_PageExported.
                docExport.PageExported += new DocumentExporter.PageExportedEventHandler(docExport_PageExported);
            
                if (!m_options.ContainsKey("Session"))
                {
                    throw new Exception("Serialized connection not specified");
                }
                Session session = DeserializeSession();
                
                if (!m_options.ContainsKey("DocumentID"))
                {
                    throw new Exception("DocumentID not specified");
                }
                if (!m_options.ContainsKey("OutputPath"))
                {
                    throw new Exception("Output path not specified");
                }
                // int.Parse throws on a non-numeric DocumentID; the catch below turns that into
                // the operation's error.
                int entryId = int.Parse(m_options["DocumentID"]);
                // Version stays 0 when the option is absent and is passed unchanged to whichever
                // export path is chosen.
                int version = 0;
                if (m_options.ContainsKey("Version"))
                {
                    version = int.Parse(m_options["Version"]);
                }
                string preferredSource = "";
                if (m_options.ContainsKey("PreferredSource"))
                {
                    preferredSource = m_options["PreferredSource"];
                }

                DocumentInfo docInfo = Document.GetDocumentInfo(entryId, session);
                bool isConvertibleOfficeFileFormat = IsConvertibleExtension(docInfo.Extension);
                bool hasImagePages = docInfo.PageCount > 0;

                // Example: a convertible document with 3 image pages and PreferredSource "IMAGE"
                // goes to ExportPdf. The same document with 0 pages, or with any other
                // PreferredSource, goes to ExportOfficeDoc. A non-convertible extension always
                // goes to ExportPdf.
                if (isConvertibleOfficeFileFormat && (preferredSource != "IMAGE" || (!hasImagePages)))
                {
                    ExportOfficeDoc(docInfo, version, m_options["OutputPath"]);
                }
                else
                {
                    ExportPdf(docExport, docInfo, version, m_options["OutputPath"]);
                }

                // Set the state to done
                statusMessage["MessageType"] = "State";
                statusMessage["State"] = "Done";
                UpdateStatus(statusMessage);
            }
            catch (Exception ex)
            {
                // Errors are logged at Informational level, so they reach the file only when the
                // configured threshold is 10 or higher.
                Logger.Log(ex, Logger.LogLevel.Informational);
                SetError(ex);
            }

            // This runs on both the success and error paths and drops the serialized session and
            // paths held in the options.
            m_options.Clear();
        }
    }
}
