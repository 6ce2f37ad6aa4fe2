/*
 * Page that tells the user a repository is being migrated, with its title and message taken from
 * localized resources.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace WebAuditReport
{
    public partial class DBMigrating : System.Web.UI.Page
    {
        protected Literal MigratingMessage;

        protected void Page_Load(object sender, EventArgs e)
        {
            //set the document title for the browser's titlebar
            this.Page.Title = Resources.LocalizeStrings.MIGRATING_TITLE;
            // The "repo" query value is HTML-encoded before the localized suffix is appended;
            // without that value the literal keeps its markup text.
            if (Request.QueryString["repo"] != null)
            {
                MigratingMessage.Text = Server.HtmlEncode(Request.QueryString["repo"].ToString()) + Resources.LocalizeStrings.MIGRATING_CURRENTLY;
            }
        }
    }
}
