/*
 * Dialog wrapper around a DomainUserPicker that limits the picker's grid to nine rows per page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.DirectoryServices;
using ComponentArt.Web.UI;

namespace WebAuditConfig
{
    public partial class DomainUserPickerDlg : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Set on every load, since PageSize writes straight to the picker's grid.
            userPicker.PageSize = 9;
        }
    }
}
