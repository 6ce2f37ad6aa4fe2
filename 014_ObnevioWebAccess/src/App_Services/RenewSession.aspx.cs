/*
 * Handles a page request by reconnecting the session's connection to the repository named in the
 * repoName request value. It then serializes that repository's login information to JSON for the
 * page to use. Any exception along the way is logged and leaves Succeed false. Because the JSON is
 * assigned only as the last step of a successful run, a failure leaves LoginInfosJson at its
 * initial value.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using System.Web.Script.Serialization;

namespace Obnevio.WebAccess.App_Services
{
    /// <summary>
    /// Renews the session of a repository connection.
    /// </summary>
    public partial class RenewSession : ConnectedPage
    {
        protected bool Succeed;
        /// <summary>
        /// Starts as the JSON literal null, which stays in place whenever renewal fails before
        /// serialization finishes.
        /// </summary>
        protected string LoginInfosJson = "null";

        #region Event Handlers
        /// <summary>
        /// Renew connection with target repository.
        /// </summary>
        /// <param name="e">The event data</param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                HttpContext context = Context;
                string repositoryName = context.Request["repoName"];

                // AutoReconnect runs before the lookup, so GetRepositoryByName returns the
                // repository after its connection has been renewed.
                ConnectionManager connectionManager = WebAccessSession.GetSessionObject(context.Session).ConnectionManager;
                connectionManager.AutoReconnect(repositoryName, context);
                WARepository repo = connectionManager.GetRepositoryByName(repositoryName, false);
                CheckConnectionLocalization();
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                LoginInfosJson = serializer.Serialize(ConnectionData.GetLoginInfo(new List<WARepository>() { repo }));
                Succeed = true;
            }
            catch (Exception ex)
            {
                // The failure is logged rather than rethrown, so the request goes on and reports
                // the outcome only through Succeed.
                Succeed = false;
                Logger.LogImportantException(ex);
            }
        }
        #endregion
    }
}
