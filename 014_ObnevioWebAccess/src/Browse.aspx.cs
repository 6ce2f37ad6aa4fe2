using System;

using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess
{
    /// <summary>
    /// The main page: the repository browser. Checks the licence, reads the repository from the
    /// query, and sends a user who is not connected to it to the login page.
    /// </summary>
    public class Browse : ConnectedPage
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            CheckLicense();

            ProcessQueryString();
            string dest = Server.UrlEncode(Request.AppRelativeCurrentExecutionFilePath.Substring(2) + Request.Url.Query);
            ConnectionManager.CheckConnected(Context, RepositoryName, "Login.aspx?destURL=" + dest);
        }
    }
}
