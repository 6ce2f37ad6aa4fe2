using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebAuditReport.ReportCtrl
{
    public partial class LeftToRightDisplay : System.Web.UI.UserControl
    {
        /// <summary>
        /// Declared in the markup.
        /// </summary>
        protected Label Holder;

        // a string to display even in RTL format if we are in RTL, using unicode embedded formatting marks
        public string Value { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            Holder.Text = Value;
        }
    }
}
