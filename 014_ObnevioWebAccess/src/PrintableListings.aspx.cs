/*
 * Streams a previously generated export file to the browser as a download. It logs on
 * automatically when the session is not yet connected, then finds the export entry by the "token"
 * parameter through the export service manager. Headers and the file name come from the entry's
 * own extension, or else from the report type in "t". The local file is sent in 1 MB chunks
 * between MarkDownloadStart and MarkDownloadEnd, and the response is ended. Outer exceptions are
 * logged and rethrown.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text;
using System.Web.Configuration;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Export;
using Obnevio.WebAccess.Resources;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Helper;

namespace Obnevio.WebAccess
{
    /// <summary>
    /// CSV/XML printable listing export.
    /// </summary>
    public class PrintableListings : WebAccessPage
    {
        /// <summary>
        /// 1048576 bytes is 1 MB per write.
        /// </summary>
        private static readonly int CHUNK_SIZE = 1048576; //1MB chunks
        /// <summary>
        /// Extensions, compared lower-cased, that get a UTF-16 charset and byte order mark when the
        /// entry has its own extension.
        /// </summary>
        private readonly string[] unicodeExtensions = { "csv", "json", "xslx" };
        private string m_repoName;
        private Obnevio.WebAccess.Common.Util.Token m_reportToken;
        private GenerateReportListingType m_reportType;

        protected System.Web.UI.HtmlControls.HtmlForm form1;

        /// <summary>
        /// Override to generate a file download response to stream the export file for the user to download.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                m_repoName = Request["r"];

                string exportName = StringTable.GetString("DEFAULT_PRINTABLE_LIST_FILENAME");

                // AutoLogon's result is not checked, so the repository lookup below depends on the
                // session state left after the call.
                if (!ConnectionManager.IsLoggedIn(m_repoName, Session))
                {
                    ConnectionManager.GetConnectionManager(Session).AutoLogon(m_repoName, Context);
                }

                m_reportToken = Obnevio.WebAccess.Common.Util.Token.Parse(Request["token"]);
                // If "t" is missing or unparseable, TryParse leaves m_reportType at the enum's
                // zero value.
                Enum.TryParse(Request["t"], out m_reportType);

                WARepository repo = ConnectionManager.GetRepositoryHelper(Session, m_repoName);

                Response.Clear();
                //include BOM for unicode files and take off if it's not
                byte[] unicodePreample = { 0xff, 0xfe };

                var exportServiceManager = ExportServiceManager.Instance;

                ExportEntry entry = exportServiceManager.GetExportEntry(m_reportToken, repo, true);
                // No export entry for this token means no file is streamed and no download is
                // marked.
                if (entry == null)
                {
                    return;
                }

                // An entry's own extension takes precedence over the "t" report type; the CSV,
                // JSON and Excel branches apply only when the extension is empty.
                if (!string.IsNullOrEmpty(entry.Extension))
                {
                    Response.Buffer = true;
                    Response.ContentType = entry.MimeType;

                    if (unicodeExtensions.Contains(entry.Extension.ToLower()))
                    {
                        Response.Charset = "utf-16";
                        Response.Buffer = true;
                        Response.ContentEncoding = Encoding.Unicode;
                        Response.BinaryWrite(unicodePreample);
                    }

                    // Here the download name comes from the entry, replacing the localized default
                    // name.
                    exportName = entry.Name + "." + entry.Extension;
                    Response.AddHeader("Content-Disposition", StringUtil.GetContentDispositionString(exportName, Request.Browser));
                }
                else if (m_reportType == GenerateReportListingType.CSV)
                {
                    Response.Charset = "utf-16";
                    Response.Buffer = true;
                    Response.ContentEncoding = Encoding.Unicode;
                    Response.ContentType = "text/csv";

                    exportName += ".csv";
                    Response.AddHeader("Content-Disposition", StringUtil.GetContentDispositionString(exportName, Request.Browser));
                    Response.BinaryWrite(unicodePreample);
                }
                else if (m_reportType == GenerateReportListingType.JSON)
                {
                    Response.Charset = "utf-16";
                    Response.Buffer = true;
                    Response.ContentEncoding = Encoding.Unicode;
                    Response.ContentType = "application/json";

                    exportName += ".json";
                    Response.AddHeader("Content-Disposition", StringUtil.GetContentDispositionString(exportName, Request.Browser));
                    Response.BinaryWrite(unicodePreample);
                }
                else if (m_reportType == GenerateReportListingType.EXCEL)
                {
                    Response.Charset = "utf-16";
                    Response.Buffer = true;
                    Response.ContentEncoding = Encoding.Unicode;
                    Response.ContentType = "application/vnd.ms-excel";

                    exportName += ".xlsx";
                    Response.AddHeader("Content-Disposition", StringUtil.GetContentDispositionString(exportName, Request.Browser));
                    Response.BinaryWrite(unicodePreample);
                }

                string filePath = exportServiceManager.DataStore.GetLocalFile(entry);

                // Paired with MarkDownloadEnd in the finally block, so the end is recorded even
                // when streaming fails.
                exportServiceManager.MarkDownloadStart(m_reportToken, repo);

                try
                {
                    Response.Clear();

                    // FileShare.ReadWrite lets the file be opened while another handle still holds
                    // it for writing.
                    using (FileStream fs = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        long fileSizeToTransmit = fs.Length;

                        //send the first chunk (and all if smaller than CHUNK_SIZE)
                        int firstChunk = (int)Math.Min(fileSizeToTransmit, CHUNK_SIZE);
                        byte[] buffer = new byte[firstChunk];
                        int read = fs.Read(buffer, 0, firstChunk);
                        fileSizeToTransmit -= read;
                        Response.BinaryWrite(buffer);

                        //send the rest in CHUNK_SIZE blocks.
                        while (fileSizeToTransmit > 0)
                        {
                            // Stops reading once the browser disconnects; the finally block still
                            // marks the download end.
                            if (!Response.IsClientConnected)
                            {
                                break;
                            }

                            int chunk = (int)Math.Min(fileSizeToTransmit, CHUNK_SIZE);
                            // The last, shorter chunk gets an exactly sized buffer so BinaryWrite
                            // sends no bytes left over from the previous chunk.
                            if (chunk < CHUNK_SIZE)
                            {
                                buffer = new byte[chunk];
                            }
                            read = fs.Read(buffer, 0, chunk);
                            fileSizeToTransmit -= read;
                            Response.BinaryWrite(buffer);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A streaming error is written into the response body as text rather than
                    // rethrown.
                    Response.Write(StringTable.GetString("ERROR_PROMPT") + " " + ex.Message);
                }
                finally
                {
                    exportServiceManager.MarkDownloadEnd(m_reportToken, repo);
                }

                Response.End();
            }
            catch (Exception ex)
            {
                Common.Logger.LogImportantException(ex);

                throw;
            }
        }
    }
}
