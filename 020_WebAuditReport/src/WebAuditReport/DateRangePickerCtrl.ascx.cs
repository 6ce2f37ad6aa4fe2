using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace WebAuditReport
{
    /// <summary>
    /// Represents a control on the page which provides UI for date range specification.
    /// </summary>
    public partial class DateRangePickerCtrl : System.Web.UI.UserControl
    {
        /// <summary>
        /// Defaults to shown; a parent page or markup can set DisplayCtrl to false before Page_Load
        /// runs to hide the whole range picker.
        /// </summary>
        private bool m_displayCtrl = true;
        /// <summary>
        /// Gets or sets whether the date-range controls are shown or hidden
        /// </summary>
        public bool DisplayCtrl
        {
            get
            {
                return m_displayCtrl;
            }
            set
            {
                m_displayCtrl = value;
            }
        }
        /// <summary>
        /// The defaults are reassigned on every load, including postbacks, so they must be set here
        /// before the child pickers read InitialDate in their own Page_Load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The Begin Date should always default to 14 is the past and the Ending Time should always default to the current time
            DateTimePick1.InitialDate = DateTime.Now.AddDays(-14);
            DateTimePick2.InitialDate = DateTime.Now;

            // Add attribute to hide/show the control, depending on the value of DisplayCtrl.
            OuterPanel.Style.Add("display", DisplayCtrl ? "" : "none");
        }
    }
}
