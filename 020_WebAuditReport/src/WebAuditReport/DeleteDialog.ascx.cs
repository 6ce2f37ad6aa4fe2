/*
 * User control that declares a dialog, a literal and a div, with a load handler that does nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace WebAuditReport
{
    public partial class DeleteDialog : System.Web.UI.UserControl
    {
        protected ComponentArt.Web.UI.Dialog CADialog;
        protected Literal Literal1;
        protected HtmlGenericControl renameDiv;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
