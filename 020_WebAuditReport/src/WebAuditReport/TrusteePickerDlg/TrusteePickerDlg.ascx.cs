/*
 * Dialog that wraps the trustee picker with select and cancel buttons. On each load it sets the
 * picker's grid to nine rows per page and points it at the hosting AuditPage's selected audit
 * repository.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace WebAuditReport.TrusteePickerDlg
{
    public partial class TrusteePickerDlg : System.Web.UI.UserControl
    {
        protected ComponentArt.Web.UI.Dialog Dialog1;
        protected Literal Literal1;
        protected WebAuditReport.TrusteePickerCtrl.TrusteePickerCtrl trusteePicker;
        protected HtmlButton SelectButton2;
        protected HtmlButton CancelButton2;

        protected void Page_Load(object sender, EventArgs e)
        {
            trusteePicker.PageSize = 9;
            trusteePicker.RepositoryName = (Page as AuditPage).param.SelAuditRepository;
        }
    }
}
