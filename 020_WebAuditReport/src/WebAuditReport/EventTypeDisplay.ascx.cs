/*
 * Shows the display name of an audit event type, given as a numeric string, in innerLabel.
 * Page_Load parses eventValue and looks the number up in the hosting AuditPage's event metadata.
 * If no metadata entry exists, it falls back to the enum member name.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using WebAuditReport;

namespace WebAuditReport
{
    public class EventTypeDisplay : System.Web.UI.UserControl
    {
        private string m_eventValue;

        protected Label innerLabel;

        public string eventValue
        {
            get
            {
                return m_eventValue;
            }
            set
            {
                m_eventValue = value;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            int num;
            // Null or non-numeric input returns before the label is touched, so the label keeps
            // whatever text the markup gave it.
            if (eventValue == null || !Int32.TryParse(eventValue, out num)) {
                return;
            }
            string eventType = "";
            // Only numbers 0 through 0x97 are looked up. Any other integer, for example 200, sets
            // the label to an empty string.
            if (num >= 0 && num <= 0x97) {
                EventType eventTypeValue = (EventType)num;
                // The cast assumes the control sits on an AuditPage, and it throws on any other
                // page.
                EventTypeInfo info = ((AuditPage)Page).param.DataDescriptor.em.FindEventType(eventTypeValue);
                if (info != null) {
                    eventType = info.name;
                } else {
                    eventType = eventTypeValue.ToString();
                }
            }
            innerLabel.Text = eventType;
        }
    }
}
