/*
 * Serves an uploaded file for preview, found by a token, with optional byte-range support. The
 * repository is looked up from the session before the file itself. The file path and MIME type
 * come from the upload manager; an empty path answers 404 and logs an informational message,
 * otherwise the file goes out as the requested ranges or whole, tagged with the token as its ETag.
 */
using System;
using System.Web;
using System.Web.SessionState;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Streaming
{
    public class ImportPreviewStreamingHandler : IHttpHandler, IReadOnlySessionState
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
                string repoId = request.QueryString["r"];
                Token token = Token.Parse(request.QueryString["token"]);

                // get file info
                // check to see if repository exists or if the repo session has expired
                WARepository repo = ConnectionManager.GetRepositoryHelper(session, repoId);

                string rangeBytes = request.Headers["Range"];

                string uploadedFilePath = UploadManager.GetReadOnlyFilePath(token);
                string mimeType = UploadManager.GetMimeType(token);
                // Both null and empty count as not found; the MIME type fetched above is then
                // never used.
                if (string.IsNullOrEmpty(uploadedFilePath))
                {
                    response.StatusCode = 404;
                    Logger.LogMessage(Logger.LogLevel.Informational, StringTable.GetString("UPLOADED_FILE_NOT_FOUND"));
                    return;
                }
                if (rangeBytes != null && rangeBytes.StartsWith("bytes="))
                {
                    // A false return means no ranges were written, so the whole file with
                    // Accept-Ranges and the token ETag is sent instead.
                    if (new ByteRangeHelper().SendRequestedRanges(rangeBytes, mimeType, uploadedFilePath, response))
                        return;

                    response.AddHeader("Accept-Ranges", "bytes");
                    response.AppendHeader("ETag", "\"" + token.ToString() + "\"");
                    response.ContentType = mimeType;
                    response.TransmitFile(uploadedFilePath);
                }
                else
                {
                    response.AppendHeader("ETag", "\"" + token.ToString() + "\"");
                    response.ContentType = mimeType;
                    response.AppendHeader("Accept-Ranges", "bytes");
                    response.TransmitFile(uploadedFilePath);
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
