/*
 * User control that declares a dialog, a literal and a text input, with a load handler that does
 * nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WebAuditReport
{
    public partial class RenameDialog : System.Web.UI.UserControl
    {
        protected ComponentArt.Web.UI.Dialog CADialog;
        protected Literal Literal1;
        protected HtmlInputText renameInput;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
