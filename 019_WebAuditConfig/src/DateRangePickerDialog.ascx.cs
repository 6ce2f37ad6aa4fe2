/*
 * Code-behind for the dialog that hosts a DateRangePicker; it has no server-side logic of its own.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using AuditCommon.Settings;

namespace WebAuditConfig
{
    public partial class DateRangePickerDialog : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
