using System;
using System.IO;
using System.Web;

namespace Obnevio.WebAccess
{
    /// <summary>
    /// Allows for paths based authentication instead of cookie based authentication
    /// </summary>
    public class EFileStream : System.Web.UI.Page
    {
        /// <summary>
        /// Read size per chunk. Each chunk of up to 64 KB is flushed to the client as soon as it is
        /// read.
        /// </summary>
        private int CHUNK_SIZE = 65536; //64K

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                //Get the query parameters
                int entryId = Convert.ToInt32(Request.QueryString.Get("Id"));

                //Get Repo
                String repoName = "WebAccess81";

                string sLastUsername = null;

                //Database parameter
                if (Request.Cookies["LastUsername-" + repoName] != null)
                {
                    sLastUsername = Request.Cookies["LastUsername-" + repoName].Value;
                }


                String key = Request.QueryString.Get("key");
                // A null key becomes empty, so Split below always returns at least one element.
                key = String.IsNullOrEmpty(key) ? "" : key;

                // The key may hold several candidates separated by '|', and they are tried in
                // order.
                String[] tmp = key.Split('|');


                //Get the repository
                Common.ConnectionManager connMgr = Obnevio.WebAccess.Common.ConnectionManager.GetConnectionManager(HttpContext.Current.Session);
                Common.WARepository repo = connMgr.GetRepositoryByName(repoName, false);

                // Shared-connection login is attempted only when not already logged in and a key
                // was given.
                if (!Common.ConnectionManager.IsLoggedIn(repo) && !String.IsNullOrEmpty(key))
                {
                    int i = 0;

                    // The first candidate is always tried. The loop then tries the rest until one
                    // succeeds, so "a|b|c" tries "a", then "b", then "c".
                    bool bLoggedIn = connMgr.ShareConnection(repoName, sLastUsername, tmp[i++], null, false);

                    while (!bLoggedIn && i < tmp.Length)
                    {
                        bLoggedIn = connMgr.ShareConnection(repoName, sLastUsername, tmp[i++], null, false);
                    }

                    if (bLoggedIn)
                    {
                        // The repository is fetched again so that later calls use the logged-in
                        // session.
                        repo = connMgr.GetRepositoryByName(repoName, false);
                    }
                }

                String sPage = "Login.aspx";

                // Callbacks skip the connection check. Any other unconnected request is
                // transferred to the login page.
                if (!Page.IsCallback && !Common.ConnectionManager.CheckConnected(this.Context, repoName, sPage))
                {
                    this.Server.Transfer(sPage);
                }

                //Find the EntryInfo
                Obnevio.RepositoryAccess.EntryInfo eInfo = null;

                //Valid docIDs would bring back an entryInfo, so invalid docids need to handled.
                try
                {
                    eInfo = Obnevio.RepositoryAccess.Entry.GetEntryInfo(entryId, repo.Session);
                }
                catch (Exception)
                {
                    // An unknown or inaccessible id ends the request with an empty response
                    // instead of an error.
                    return;
                }

                //If we've been given a Shortcut, we need to find its target.
                eInfo = (eInfo.EntryType == RepositoryAccess.EntryType.Shortcut) ? RepositoryAccess.Entry.GetEntryInfo(((RepositoryAccess.ShortcutInfo)eInfo).TargetId, repo.Session) : eInfo;

                //Code above for throwing away exceptions handles the case that user is sent a volume and decides 
                //to type in an entryID that is a volume.  Also could have sent a folder URL and changed the entryID 
                //to be another folder, to which the user would have no access. We throw away these exceptions as well.

                //Since eInfo represents an electronic document, cast.
                Obnevio.RepositoryAccess.DocumentInfo dInfo = (Obnevio.RepositoryAccess.DocumentInfo)eInfo;

                // Name and extension are both stripped of characters that are illegal in file
                // names before they are combined.
                string fileName = Common.StringUtil.ChangeExtension(Common.StringUtil.RemoveIllegalFileNameChar(dInfo.Name), Common.StringUtil.RemoveIllegalFileNameChar(dInfo.Extension));

                //Stream the file to the client.
                long fileSizeToTransmit = dInfo.ElecDocumentSize;
                long bytesSent = 0;

                Response.Clear();
                Response.ClearHeaders();
                Response.ClearContent();

                Response.StatusCode = 200; //200 == System.Net.HttpStatusCode.OK;
                // Content-Length comes from the stored document size, not from the number of bytes
                // actually read.
                Response.AppendHeader("Content-Length", fileSizeToTransmit.ToString());
                Response.ContentType = dInfo.MimeType;
                Response.AddHeader("Content-Disposition", Common.StringUtil.GetContentDispositionString(fileName, this.Request.Browser, true));

                try
                {
                    string mimeType;
                    using (Stream instream = dInfo.ReadEdoc(out mimeType))
                    {
                        byte[] buffer = new byte[CHUNK_SIZE];
                        // The loop stops once the declared size has been sent or the stream ends
                        // early. Response.End in finally runs either way.
                        while (bytesSent < fileSizeToTransmit)
                        {
                            int read = instream.Read(buffer, 0, CHUNK_SIZE);
                            if (read <= 0)
                                break;

                            Response.OutputStream.Write(buffer, 0, read);
                            Response.OutputStream.Flush();
                            Response.Flush();
                            bytesSent += read;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors during streaming are logged but not rethrown, because flushed output
                    // has already reached the client.
                    Common.Logger.LogImportantException(ex);
                }
                finally
                {
                    Response.End();
                }
            }
            catch (Exception ex)
            {
                Common.Logger.LogImportantException(ex);

                throw;
            }
        }
    }
}
