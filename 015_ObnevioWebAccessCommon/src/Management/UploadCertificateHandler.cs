/*
 * HTTP handler that accepts a certificate upload. It resolves the repository from the request's
 * "repo" value and the session, reads the first posted file into a byte array and passes it to
 * certificate management. It then writes a JSON object as plain text: empty on success, or holding
 * an "errors" entry with the exception message. Because the handler is not reusable, each request
 * gets a new instance.
 */
using System.Text;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Web.SessionState;
using System.Web;
using System;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    ///  Http handler to upload the certificate to the repository
    /// </summary>
    class UploadCertificateHandler : IHttpHandler, IReadOnlySessionState, IRequiresSessionState
    {
        /// <summary>
        /// Process the http request
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {
            HttpResponse response = context.Response;

            // If the client has disconnected, the handler returns without writing anything.
            if (!response.IsClientConnected)
                return;

            if (response.IsClientConnected)
            {
                context.Response.ContentType = "text/plain";
                context.Response.ContentEncoding = Encoding.UTF8;

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                Dictionary<string, object> jsonResult = new Dictionary<string, object>();

                string repoId = context.Request["repo"];

                // Runs outside the try block, so a failure here is not turned into a JSON error.
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoId);
                try
                {
                    // When no file is posted, or the file is empty, nothing is created and the
                    // response is "{}".
                    if (context.Request.Files.Count > 0)
                    {
                        HttpPostedFile file = context.Request.Files[0];
                        if (file.ContentLength > 0)
                        {
                            byte[] certificate = new byte[file.ContentLength];
                            file.InputStream.Read(certificate, 0, file.ContentLength);
                            MetadataManagementHelper.GetCertificateManagement(repo).CreateCertificate(certificate, null, null);
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.LogInformationalException(e);
                    // The client receives, for example, {"errors":["message"]}, with a single
                    // message.
                    jsonResult["errors"] = new string[] { e.Message };
                }
                response.Write(serializer.Serialize(jsonResult));
            }
        }

        /// <summary>
        /// Indicate whether this handler is reusable
        /// </summary>
        public bool IsReusable
        {
            get
            {
                // False means ASP.NET creates a new handler instance for each request.
                return false;
            }
        }
    }
}
