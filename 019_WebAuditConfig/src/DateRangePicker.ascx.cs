/*
 * Code-behind for a from/to date picker whose drop-down calendars open from image buttons. On each
 * load it wires every calendar's client events to script handlers named after this control's
 * ClientID and sets up custom pop-ups. On the first request only, it preselects the range from one
 * month ago to now. In right-to-left layouts it swaps the calendars' next and previous arrow
 * images during init.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ComponentArt.Web.UI;
using AuditCommon.Settings;

namespace WebAuditConfig
{
    public partial class DateRangePicker : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Handlers are addressed as "ClientID.HandlerName", so each instance of this control
            // on a page calls its own client object.
            PickerFrom.ClientEvents.SelectionChanged = new ClientEvent(String.Format("{0}.{1}", this.ClientID, "PickerFrom_OnDateChange"));
            PickerTo.ClientEvents.SelectionChanged = new ClientEvent(String.Format("{0}.{1}", this.ClientID, "PickerTo_OnDateChange"));
            CalendarFrom.ClientEvents.SelectionChanged = new ClientEvent(String.Format("{0}.{1}", this.ClientID, "CalendarFrom_OnChange"));
            CalendarTo.ClientEvents.SelectionChanged = new ClientEvent(String.Format("{0}.{1}", this.ClientID, "CalendarTo_OnChange"));
            CalendarFrom.ClientEvents.Load = new ClientEvent(String.Format("{0}.{1}", this.ClientID, "CalendarTo_OnLoad"));
            CalendarTo.ClientEvents.Load = new ClientEvent(String.Format("{0}.{1}", this.ClientID, "CalendarTo_OnLoad"));

            // Custom pop-up mode makes each calendar open from its image button instead of a
            // built-in trigger.
            CalendarFrom.PopUp = ComponentArt.Web.UI.CalendarPopUpType.Custom;
            CalendarFrom.PopUpExpandControlId = calendar_from_button.ClientID;
            CalendarTo.PopUp = ComponentArt.Web.UI.CalendarPopUpType.Custom;
            CalendarTo.PopUpExpandControlId = calendar_to_button.ClientID;

            // Defaults are applied only on the first request, so postbacks keep the dates the user
            // picked.
            if (!IsPostBack)
            {
                DateTime now = DateTime.Now;
                // The default start date is one month before now.
                DateTime monthAgo = now.AddMonths(-1);

                PickerFrom.SelectedDate = monthAgo;
                CalendarFrom.SelectedDate = monthAgo;
                CalendarFrom.VisibleDate = monthAgo;
                PickerTo.SelectedDate = now;
                CalendarTo.SelectedDate = now;
                CalendarTo.VisibleDate = now;
            }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Both calendars take their swapped images from CalendarFrom, so the arrows point in
            // the reading direction.
            if (lString.htmlDir.Equals("RTL", StringComparison.InvariantCultureIgnoreCase))
            {
                string nextImageUrl = CalendarFrom.NextImageUrl;
                string prevImageUrl = CalendarFrom.PrevImageUrl;

                CalendarFrom.NextImageUrl = CalendarTo.NextImageUrl = prevImageUrl;
                CalendarFrom.PrevImageUrl = CalendarTo.PrevImageUrl = nextImageUrl;
            }
        }
    }
}
