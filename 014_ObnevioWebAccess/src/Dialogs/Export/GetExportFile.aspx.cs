/*
 * Streams a finished (or still growing) export file to the browser, identified by a token and
 * repository name from the query string. The export entry comes from the ExportServiceManager
 * singleton. The download is marked as started before streaming and as ended in a finally block,
 * so the start and end calls stay paired for every entry found. Streaming happens in Render,
 * replacing the page's markup with the file bytes in chunks of up to 1 MiB. OnError checks whether
 * file bytes have begun to go out and, if so, skips the default error handling.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Export;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Controls91;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs.Export
{
	public class GetExportFile : WebAccessPage
	{
        private int CHUNK_SIZE = 1048576;
        /// <summary>
        /// Set once the file has been opened, before any header or byte is written. OnError uses it
        /// to choose its path.
        /// </summary>
        private bool WroteData = false;

        /// <summary>
        /// After data has started, the error is only passed through ErrorHandler.Standardize and
        /// base.OnError is skipped, so no error page is added to a partial file.
        /// </summary>
        protected override void OnError(EventArgs e)
        {
            if (WroteData)
            {
                ErrorHandler.Standardize(Server.GetLastError());
            }
            else
            {
                base.OnError(e);
            }
        }

        /// <summary>
        /// Render is overridden entirely: the page's markup is never written, and an early return
        /// in StreamFile sends an empty body.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            StreamFile();
        }

	    protected void StreamFile()
        {
            var token = Token.TryParse(this.Request["token"]);
            if (token == null)
            {
                return;
            }

           // "repo" is read first, with "repoName" used when it is absent.
           var repositoryName = Request["repo"] ?? Request["repoName"];
            
            WARepository repositoryData = ConnectionManager.GetConnectionManager(HttpContext.Current.Session).GetRepositoryByName(repositoryName, false);
            var m_repo = repositoryData;

            ExportServiceManager eManager = ExportServiceManager.Instance;

            // A null entry ends the request with no body and no download marking.
            ExportEntry entry = eManager.GetExportEntry(token, m_repo, true);
            if (entry == null)
                return;

            // simple protection against too many concurrent zip downloads
            eManager.MarkDownloadStart(token, m_repo); // file might not be finished yet, this is fine, marking as download started does not change anything in the repository.

            try
            {
                Response.Buffer = false;
                Response.BufferOutput = false;
                Response.Clear();
                Response.ClearHeaders();
                Response.ClearContent();


                var fileName = StringUtil.ChangeExtension(
                    StringUtil.RemoveIllegalFileNameChar(entry.Name),
                    StringUtil.RemoveIllegalFileNameChar(entry.Extension));

                // FileShare.ReadWrite lets the file be opened while another writer still holds it.
                // Content-Length is the file's length at the moment it is opened.
                using (FileStream stream = File.Open(eManager.DataStore.GetLocalFile(entry), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {

                    long totalBytes = stream.Length;
                    WroteData = true;

                    Response.AppendHeader("Content-Length", totalBytes.ToString());

                    // Only the exact extension ".zip" gets the zip content type; every other entry
                    // uses its stored MIME type.
                    if (entry.Extension == ".zip")
                    {
                        Response.ContentType = "application/zip";
                    }
                    else
                    {
                        Response.ContentType = entry.MimeType;
                    }

                    // The third argument to GetContentDispositionString is true exactly when the
                    // "nw" query parameter is present and non-empty.
                    if (string.IsNullOrEmpty(Request["nw"]))
                    {
                        Response.AddHeader("Content-Disposition", StringUtil.GetContentDispositionString(fileName, Request.Browser, false));
                    }
                    else
                    {
                        Response.AddHeader("Content-Disposition", StringUtil.GetContentDispositionString(fileName, Request.Browser, true));
                    }

                    long bytesRemain = totalBytes;
                    int count = (int)Math.Min(bytesRemain, CHUNK_SIZE);

                    // need to read a small portion to start for IE bug
                    byte[] buffer = new byte[count];
                    // read stream is only certain length at a time
                    int total_read = stream.Read(buffer, 0, count);
                    bytesRemain -= total_read;
                    Response.BinaryWrite(buffer);

                    while (bytesRemain > 0)
                    {
                        // check if user cancel it
                        if (!Response.IsClientConnected)
                        {
                            break;
                        }

                        Response.Flush();
                        count = (int)Math.Min(bytesRemain, CHUNK_SIZE);

                        // The final short chunk gets its own smaller buffer so that BinaryWrite
                        // sends only that many bytes.
                        if (count < CHUNK_SIZE)
                        {
                            buffer = new byte[count];
                        }

                        total_read = stream.Read(buffer, 0, count);
                        bytesRemain -= total_read;
                        Response.BinaryWrite(buffer);
                    }

                }
            }
            catch (ObnevioRepositoryException ex)
            {
                string message = ErrorHandler.Standardize(ex).Message;
                Response.Write(StringTable.GetString("ERROR_PROMPT") + " " + message);
            }
            catch (Exception ex)
            {
                Response.Write(StringTable.GetString("ERROR_PROMPT") + " " + ex.Message);
            }
            finally
            {
                // The end of the download is marked whether streaming finished, failed or stopped
                // because the client disconnected.
                eManager.MarkDownloadEnd(token, m_repo);
            }

        }
	}
}
