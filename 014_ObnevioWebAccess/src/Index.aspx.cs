/*
 * Entry page that runs the inherited query-string handling and then checks the repository
 * connection, passing a login URL that returns here with the same query. RepositoryLoginInfo pairs
 * a repository name with an automatic-login profile.
 */
using System;
using Brettle.Web.NeatUpload;
using Obnevio.WebAccess.Common;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System.Web.UI.HtmlControls;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess
{
    public class Index : ConnectedPage
    {
        protected ScriptIncluder ScriptIncluder;
        protected ScriptIncluder ScriptIncluderIndex;

        protected void Page_Load(object sender, EventArgs e)
        {
            ProcessQueryString();
            string dest = Server.UrlEncode("Index.aspx" + Request.Url.Query);
            // The result is not checked; Page_Load does nothing further either way.
            ConnectionManager.CheckConnected(Context, RepositoryName, "Login.aspx?destURL=" + dest);
        }
    }

    public class RepositoryLoginInfo
    {
        public string repository;
        public ProfileInfo autoLoginProfile;
    }
}
