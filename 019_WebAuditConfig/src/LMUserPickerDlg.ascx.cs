/*
 * User control that places the account picker in a dialog and sets its grid to nine rows per page
 * on every load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebAuditConfig
{
    public class LMUserPickerDlg : System.Web.UI.UserControl
    {
        protected ComponentArt.Web.UI.Dialog Dialog1;
        protected System.Web.UI.WebControls.Literal Literal1;
        protected LMUserPicker userPicker;
        protected System.Web.UI.HtmlControls.HtmlButton SelectButton2;
        protected System.Web.UI.HtmlControls.HtmlButton CancelButton2;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.userPicker.PageSize = 9;
        }
    }
}
