/*
 * User control that declares a dialog, a literal, a panel and a button, with an empty load
 * handler.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace WebAuditReport.CustomDataDlg
{
    public partial class CustomDataDlg : System.Web.UI.UserControl
    {
        protected ComponentArt.Web.UI.Dialog cdDlg;
        protected Literal Literal1;
        protected Panel cntPanel;
        protected Button clBttn;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

    }
}
