/*
 * Declares the server-side handles of a dialog user control (a script manager proxy, a dialog, a
 * literal, a date range picker, and select and cancel buttons), with no logic of its own.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace WebAuditConfig
{
    public class AddAuditDataDialog : System.Web.UI.UserControl
    {
        protected ScriptManagerProxy ScriptManagerProxy1;
        protected ComponentArt.Web.UI.Dialog Dialog1;
        protected Literal Literal1;
        protected DateRangePicker SampleDateRangePicker;
        protected HtmlButton SelectButton;
        protected HtmlButton CancelButton;
    }
}
