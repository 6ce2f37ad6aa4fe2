/*
 * Resolves a backslash-separated folder path from the query string to a folder id, creating any
 * missing folders on the way, and prepares a Browse.aspx URL for that folder. OnInit checks the
 * path and ensures a connection, passing Login.aspx a return URL. It then calls GetPathId, which
 * gets the session's repository and hands off to the static getPathIdHelper, and getRedirectUrl
 * builds redirectUrl. Both static helpers are also called from the metadata page. Any failure is
 * written into ErrorMessage.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.WebStorage;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using System.Threading;
using System.Web.Mail;
using NetEntryType = Obnevio.RepositoryAccess.EntryType;

namespace Obnevio.WebAccess
{
    public class ViewOrCreateFolder : ConnectedPage
    {
        protected HtmlForm form1;
        protected HtmlGenericControl ErrorMessage;

        /// <summary>
        /// Stays empty when the path is missing, the user is not connected, or resolution throws.
        /// </summary>
        protected string redirectUrl = "";

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            try
            {
                String path = Request.QueryString["path"];

                if (string.IsNullOrEmpty(path))
                {
                    throw new ArgumentException("The path must be specified in the url");
                }

                // The whole current URL, query included, is encoded so Login.aspx can send the
                // user back here after signing in.
                String redirectTo = Server.UrlEncode("ViewOrCreateFolder.aspx" + Request.Url.Query);
                if (!ConnectionManager.CheckConnected(Context, this.RepositoryName, "Login.aspx?destURL=" + redirectTo))
                {
                    return;
                }

                bool useNewRoot = StringUtil.GetBooleanValue(Request.QueryString["useNewRoot"]); ;

                int entryId = GetPathId(path);
                redirectUrl = getRedirectUrl(entryId, this.RepositoryName, useNewRoot);
            }
            catch (System.Threading.ThreadAbortException)
            {
                //do nothing
            }
            catch (Exception ex)
            {
                ReportError(ex);
            }
        }

        private int GetPathId(string path)
        {
            WARepository warepo = WASession.ConnectionManager.GetRepositoryByName(this.RepositoryName, false);
            return getPathIdHelper(path, warepo);
        }

        /// <summary>
        /// Example: (12, "Docs", true) gives "Browse.aspx?db=Docs#?id=12&amp;view=newroot"; the id
        /// and view parameters sit after the '#', in the fragment.
        /// </summary>
        public static string getRedirectUrl(int entryId, string curRepoName, bool useNewRoot)
        {
            string theDest = String.Format("Browse.aspx?db={0}#?id={1}", curRepoName, entryId);
            if (useNewRoot)
            {
                theDest += "&view=newroot";
            }
            return theDest;
        }

        /// <summary>
        /// Starts at the root folder and opens each component as a child by name, creating it when
        /// the lookup throws ObjectNotFoundException, so "A\B" yields B's id whether or not A or B
        /// existed before. With trimName, any component over 255 characters is cut to 255 first.
        /// </summary>
        public static int getPathIdHelper(String path, WARepository repo, Boolean trimName = false)
        {
            FolderInfo folder = Folder.GetRootFolder(repo.Session);
            string[] pathComponents = path.Split('\\');
            foreach (string name in pathComponents)
            {
                string nameToUse;
                if (trimName && name.Length > 255)
                {
                    nameToUse = name.Substring(0, 255);
                }
                else
                {
                    nameToUse = name;
                }
                try
                {
                    folder = Folder.GetFolderInfo(folder, nameToUse, repo.Session);
                }
                catch (ObjectNotFoundException)
                {
                    int subFolderId = Folder.Create(folder, nameToUse, EntryNameOption.None, repo.Session);
                    folder = Folder.GetFolderInfo(subFolderId, repo.Session);
                }
            }

            return folder.Id;
        }

        private void ReportError(Exception ex)
        {
            ErrorMessage.InnerText = Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(ex).Message;
        }
    }
}
