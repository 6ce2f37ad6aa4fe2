// Stand-in for the ComponentArt web controls: a date picker, rendered as a date input holding the selected date;
// the selected and visible dates are kept across postbacks in view state, as the control's own.
using System;
using System.Web.UI;

namespace ComponentArt.Web.UI
{
    public partial class Calendar : Control
    {
        public Calendar()
        {
            ClientEvents = new CalendarClientEvents();
        }

        public CalendarClientEvents ClientEvents { get; private set; }
        public CalendarPopUpType PopUp { get; set; }
        public string PopUpExpandControlId { get; set; }
        public DateTime SelectedDate
        {
            get { return (DateTime)(ViewState["SelectedDate"] ?? DateTime.MinValue); }
            set { ViewState["SelectedDate"] = value; }
        }

        public DateTime VisibleDate
        {
            get { return (DateTime)(ViewState["VisibleDate"] ?? DateTime.MinValue); }
            set { ViewState["VisibleDate"] = value; }
        }
        public string NextImageUrl { get; set; }
        public string PrevImageUrl { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<input type=\"date\" id=\"" + ClientID + "\" value=\"" + SelectedDate.ToString("yyyy-MM-dd") + "\" />");
        }
    }
}
