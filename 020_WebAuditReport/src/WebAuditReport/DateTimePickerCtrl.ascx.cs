using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Globalization;

namespace WebAuditReport
{
    /// <summary>
    /// Represents a control on the page which provides UI for date-time specification.
    /// </summary>
    public partial class DateTimePickerCtrl : System.Web.UI.UserControl
    {
        private DateTime m_initialDate = DateTime.Now;
        private string m_dateLabel="Date:";
        private string m_timeLabel="Time:";

        /// <summary>
        /// Gets or sets the default date and time of this instance.
        /// </summary>
        public DateTime InitialDate
        {
            get
            {
                return m_initialDate;
            }
            set
            {
                m_initialDate = value;
            }
        }

        /// <summary>
        /// Gets or sets the text to display beside the date control
        /// </summary>
        public string DateLabel
        {
            get
            {
                return m_dateLabel;
            }
            set
            {
                m_dateLabel = value;
            }
        }

        /// <summary>
        /// Gets or sets the text to display beside the time control
        /// </summary>
        public string TimeLabel
        {
            get
            {
                return m_timeLabel;
            }
            set
            {
                m_timeLabel = value;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // One LCID drives both calendars so the popup picker and the display calendar format
            // dates the same way for the current request culture.
            int locale = System.Globalization.CultureInfo.CurrentCulture.LCID;
            DisplayCalendar.CultureId = locale;
            PickerCalendar.CultureId = locale;

            // The arrow image names come from lString, so right-to-left locales can swap which
            // image is used for previous and next.
            DisplayCalendar.PrevImageUrl = String.Format("cal_Month{0}.gif", lString.htmlLeft);
            DisplayCalendar.NextImageUrl = String.Format("cal_Month{0}.gif", lString.htmlRight);

            // The handler name is built from ClientID, for example "ctl00_Pick1_OnDateChange", so
            // each instance on the page needs a matching script function with that exact name.
            DisplayCalendar.ClientEvents.SelectionChanged = new ComponentArt.Web.UI.ClientEvent(String.Format("{0}_{1}", ClientID, "OnDateChange"));
            // This id must match the outer div that the markup renders with the same ClientID
            // prefix, or the popup has no element to expand from.
            DisplayCalendar.PopUpExpandControlId = ClientID + "_outerdiv";

            // Both calendars start on the same date and show its month, so the selected day is
            // visible without paging.
            if (!IsPostBack)
            {
                DateTime theStartDate = InitialDate;

                PickerCalendar.SelectedDate = theStartDate;
                PickerCalendar.VisibleDate = theStartDate;

                DisplayCalendar.SelectedDate = theStartDate;
                DisplayCalendar.VisibleDate = theStartDate;
            }
        }
    }
}
