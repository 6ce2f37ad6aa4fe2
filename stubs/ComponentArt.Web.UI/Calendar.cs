// Stand-in for the ComponentArt web controls: a date picker, rendered as a date input holding the selected date.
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
        public DateTime SelectedDate { get; set; }
        public DateTime VisibleDate { get; set; }
        public string NextImageUrl { get; set; }
        public string PrevImageUrl { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<input type=\"date\" id=\"" + ClientID + "\" value=\"" + SelectedDate.ToString("yyyy-MM-dd") + "\" />");
        }
    }
}
