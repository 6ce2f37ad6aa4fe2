using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Security;

using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.Management;
using System.Web.SessionState;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs.Management
{
    /// <summary>
    /// Streams a repository certificate to the client as a .cer file.
    /// </summary>
    public class GetExportCertificate : WebAccessPage
    {
        /// <summary>
        /// Set true just before the first header is written; OnError checks it to decide whether
        /// the response is already committed to the file download.
        /// </summary>
        private bool WroteData = false;

        /// <summary>
        /// The exception handler in HttpApplication cannot handler exception after we wrote data into the response.
        /// This method will check to see if we did that. If we did, we call Standardize() to handle the exception.
        /// Otherwise, we call the base version of this method.
        /// </summary>
        protected override void OnError(EventArgs e)
        {
            if (WroteData)
            {
                // Once file output has started, the error is only standardized here and
                // base.OnError is skipped, so no error page is written into the partial download.
                ErrorHandler.Standardize(Server.GetLastError());
                return;
            }

            base.OnError(e);
        }
        /// <summary>
        /// For exceptions handling purpose.
        /// Currently we bypass the normal mechanisim of writing to the response and just use Response.Write.
        /// </summary>
        /// <param name="writer"></param>
        protected override void Render(HtmlTextWriter writer)
        {
            // Render is replaced entirely, so no page markup is ever emitted; the response body is
            // only the certificate bytes or an error line.
            StreamFile();
        }
        /// <summary>
        /// Stream the requested file into the response.
        /// </summary>
        protected void StreamFile()
        {
            try
            {
                string repoName = Request["repo"];
                string xpath = Request["tp"];

                WARepository repo = ConnectionManager.GetRepositoryHelper(Session, repoName);
                // Subject and certificate bytes are both fetched before WroteData is set, so a
                // failure in either lookup still goes through the normal error path.
                string filename = MetadataManagementHelper.GetCertificateManagement(repo).GetSubject(xpath);
                byte[] buffer = MetadataManagementHelper.GetCertificateManagement(repo).ExportCertificate(xpath);

                // we need this flag to stop the error handler from aborting our response.
                // the error handler will set the flag and then will mostly get out of the way.
                WroteData = true;

                Response.Buffer = true;
                Response.Clear();
                Response.AddHeader("Content-Type", "application/x-x509-ca-cert");
                Response.Charset = "65001";
                Response.AddHeader("Content-disposition", String.Format("attachment; filename=\"{0}.cer\"",
                    Request.Browser.Browser == "IE" ? HttpUtility.UrlPathEncode(filename) : filename));

                Response.BinaryWrite(buffer);
                // Response.End throws ThreadAbortException, which the general catch below sees;
                // ASP.NET rethrows it automatically at the end of the catch.
                Response.End();
            }
            catch (ObnevioRepositoryException lre)
            {
                string m = ErrorHandler.Standardize(lre).Message;
                Response.Write(StringTable.GetString("ERROR_PROMPT") + " " + m);
            }
            catch (Exception e)
            {
                Response.Write(StringTable.GetString("ERROR_PROMPT") + " " + e.Message);
            }
        }
    }
}
