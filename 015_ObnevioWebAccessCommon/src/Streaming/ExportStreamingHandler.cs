/*
 * Streams a finished export file to the browser by token, with byte-range support. The export
 * entry is looked up from the token and the repository found in the session, its download start is
 * recorded, and the local copy from the data store is sent either as the requested ranges or as a
 * whole file. Any failure goes through the error handler and is answered with the exception text
 * and status 500.
 */
using System;
using System.Web;
using System.Web.SessionState;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Streaming
{
    public class ExportStreamingHandler : IHttpHandler, IReadOnlySessionState
    {
        /// <summary>
        /// True lets ASP.NET reuse one instance across requests, which works because the handler
        /// keeps no fields.
        /// </summary>
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            HttpRequest request = context.Request;
            HttpResponse response = context.Response;
            HttpSessionState session = context.Session;

            try
            {
                if (!response.IsClientConnected)
                    return;

                // process request
                string repoId = request.QueryString["repo"];
                Token token = Token.Parse(request.QueryString["token"]);

                // get file info
                WARepository repo = ConnectionManager.GetRepositoryHelper(session, repoId);
                ExportServiceManager manager = ExportServiceManager.Instance;
                ExportEntry entry = manager.GetExportEntry(token, repo, true);
                // A missing entry ends the request with an empty body and the default status.
                if (entry == null)
                    return;

                manager.MarkDownloadStart(token, repo);

                string rangeBytes = request.Headers["Range"];

                string localPath = manager.DataStore.GetLocalFile(entry);
                string mimeType = entry.MimeType;

                if (rangeBytes != null && rangeBytes.StartsWith("bytes="))
                {
                    // A false return means no ranges were written, so the whole file follows
                    // below.
                    if (new ByteRangeHelper().SendRequestedRanges(rangeBytes, mimeType, localPath, response))
                        return;

                    response.AddHeader("Accept-Ranges", "bytes");
                    response.AppendHeader("ETag", "\"" + token.ToString() + "\"");
                    response.ContentType = mimeType;
                    response.TransmitFile(localPath);
                }
                else
                {
                    response.AppendHeader("ETag", "\"" + token.ToString() + "\"");
                    response.ContentType = mimeType;
                    response.AppendHeader("Accept-Ranges", "bytes");
                    response.TransmitFile(localPath);
                }
            }
            catch (Exception e)
            {
                ErrorHandler.Standardize(e);
                // Setting the status after output has been flushed throws, so this is wrapped to
                // keep the error path from throwing again.
                try
                {
                    response.Write(e.Message);
                    response.StatusCode = 500;
                }
                catch { }
            }
        }
    }
}
