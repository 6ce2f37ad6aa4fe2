/*
 * Dialog control that holds a time zone picker with OK and Cancel buttons; its server code only
 * declares these controls and does nothing on load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using WebAuditReport.TimezonePickerCtrl;

namespace WebAuditReport.TimezonePickerDlg
{
    public partial class TimezonePickerDlg : System.Web.UI.UserControl
    {
        protected ComponentArt.Web.UI.Dialog tzDlg;
        protected Literal Literal1;
        protected WebAuditReport.TimezonePickerCtrl.TimezonePickerCtrl timePicker;
        protected HtmlButton OkButton;
        protected HtmlButton CancelButton;

        protected void Page_Load(object sender, EventArgs e)
        {
          
        }
    }
}
