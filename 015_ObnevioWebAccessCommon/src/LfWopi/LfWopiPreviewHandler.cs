/*
 * Serves the file identified by the token in query parameter "t" as an unbuffered octet-stream
 * download, copying it in 1 MiB chunks with a Content-Length taken from UploadManager. Any failure
 * is reported as the exception message with status 500.
 */
using System;
using System.Web;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common.LfWopi
{
    /// <summary>
    /// Needs read-only session state and is not reusable, so each request gets its own instance.
    /// </summary>
    public class LfWopiPreviewHandler : IHttpHandler, System.Web.SessionState.IRequiresSessionState, System.Web.SessionState.IReadOnlySessionState
    {
        public bool IsReusable
        {
            get { return false; }
        }

        public void ProcessRequest(HttpContext context)
        {
            var request = context.Request;
            var response = context.Response;
            try
            {
                Token token = Token.Parse(request.QueryString["t"]);
                using (var InputStream = UploadManager.OpenFileReadStream(token))
                {
                    response.ContentType = "application/octet-stream";
                    response.BufferOutput = false;
                    response.AppendHeader("Content-Length", UploadManager.GetFileSize(token).ToString());
                    byte[] buffer = new byte[1048576];
                    int count = 0;
                    while ((count = InputStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        response.OutputStream.Write(buffer, 0, count);
                        // With output buffering off, flushing each chunk sends it at once rather
                        // than holding the whole file in memory.
                        response.OutputStream.Flush();
                    }
                }
            }
            catch (Exception ex)
            {
                // Once a chunk has been flushed the headers are already sent, so setting the
                // status throws; the inner catch keeps that from escaping.
                try
                {
                    response.Write(ex.Message);
                    response.StatusCode = (int)System.Net.HttpStatusCode.InternalServerError;
                }
                catch
                {
                }
            }
        }
    }
}
