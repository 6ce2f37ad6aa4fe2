/*
 * Accepts one uploaded XML file, applies it as the custom-actions configuration of the repository
 * named by the "repo" query parameter, and writes a JSON reply. The reply has a "files" array
 * describing the accepted file or an "errors" array with one message. Any exception, including a
 * request with no upload, is logged and turned into that error entry rather than an HTTP failure.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Web.UI.WebControls;
using Obnevio.RepositoryAccess;
using System.Xml;
using System.Web;
using System.Web.Script.Serialization;

namespace Obnevio.WebAccess.Common.Upload
{
    /// <summary>
    /// Read-only session access is enough here, because the session is only handed to the
    /// connection manager to look up the repository.
    /// </summary>
    class UploadCustomConfigurationHandler : IHttpHandler, System.Web.SessionState.IRequiresSessionState, System.Web.SessionState.IReadOnlySessionState
    {
        /// <summary>
        /// The handler keeps no fields, so one instance can serve many requests.
        /// </summary>
        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            HttpResponse Response = context.Response;

            if (!Response.IsClientConnected)
                return;
            if (Response.IsClientConnected)
            {
                context.Response.ContentType = "text/plain";
                context.Response.ContentEncoding = System.Text.Encoding.UTF8;

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                Dictionary<string, object> results = new Dictionary<string, object>();

                try
                {
                    List<UploadedFileInfo> files = new List<UploadedFileInfo>();

                    var reqRepoId = context.Request.QueryString["repo"];
                    WARepository warepos = Obnevio.WebAccess.Common.ConnectionManager.GetRepositoryHelper(context.Session, reqRepoId);
                    HttpFileCollection uploadFiles = context.Request.Files;

                    if (uploadFiles.Count > 0)
                    {
                        // Only the first posted file is used; any further files in the request are
                        // ignored.
                        HttpPostedFile httpPostedFile = uploadFiles[0];

                        string fileName = System.IO.Path.GetFileName(httpPostedFile.FileName);
                        XmlDocument doc = new XmlDocument();
                        // With no resolver, external resources referenced by the uploaded XML are
                        // not fetched while loading.
                        doc.XmlResolver = null;
                        using (httpPostedFile.InputStream)
                        {
                            doc.Load(httpPostedFile.InputStream);
                        }
                        // The configuration is applied before the reply entry is built, so a parse
                        // or apply failure leaves "files" unset and only "errors" reaches the
                        // client.
                        WACustomActions.SetConfiguration(warepos, doc);
                        UploadedFileInfo newFile = new UploadedFileInfo();
                        newFile.name = fileName;
                        newFile.size = httpPostedFile.ContentLength;
                        newFile.mime = httpPostedFile.ContentType;
                        files.Add(newFile);
                        results["files"] = files;
                    }
                    else
                    {
                        throw new Exception(Obnevio.WebAccess.Resources.StringTable.GetString("FILE_NOT_FOUND_ERROR"));
                    }

                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                    results["errors"] = new string[] { ex.Message };
                }
                Response.Write(serializer.Serialize(results));
            }
        }
    }

    /// <summary>
    /// JSON shape of one uploaded-file entry; the public field names become the keys. This handler
    /// fills only name, size and mime.
    /// </summary>
    [Serializable]
    public class UploadedFileInfo
    {
        public string name, token;
        public long size;
        public string url, mime, iconUrl;
        public string multiPageGroupID;
        public int multiPageGroupRank;
    }
}
