/*
 * Shows an audit event's sub-type as readable text inside a user control. The owner sets
 * eventValue and eventSubValue before load, and Page_Load adds a label that starts with the raw
 * sub-type value. Page_Load then parses both strings and asks GetAuditSubTypeDisplayString for a
 * localized name. That name replaces the raw text only when the event type and number pair is
 * known.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace WebAuditReport
{
    public class EventSubTypeDisplay : System.Web.UI.UserControl
    {
        private string m_eventValue;
        private string m_eventSubValue;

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

        public string eventSubValue
        {
            get
            {
                return m_eventSubValue;
            }
            set
            {
                m_eventSubValue = value;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // If either value is missing, no label is added at all, so the control renders
            // nothing.
            if (string.IsNullOrEmpty(eventValue) || string.IsNullOrEmpty(eventSubValue))
            {
                return;
            }

            // The label is added with the raw sub-type text before any parsing, so that text stays
            // visible if parsing fails or no name is found.
            var lbl = new Label
            {
                Text = eventSubValue
            };

            Controls.Add(lbl);

            EventType et;
            int value;
            try
            {
                // Enum.Parse accepts an enum member name or a numeric string, and a bad value in
                // either Parse call throws into the catch below.
                et = (EventType)Enum.Parse(typeof(EventType), eventValue);
                value = int.Parse(eventSubValue);
            }
            catch (Exception)
            {
                return;
            }

            // For example, event type AUDITEVT_WINDOWS_AUTHENTICATION with sub-value "2" yields
            // the REVOKE_GRANT string.
            string subevent = GetAuditSubTypeDisplayString(value, et);

            if (!String.IsNullOrEmpty(subevent))
                lbl.Text = subevent;

        }

        /// <summary>
        /// Maps an event type and sub-type number to a localized name. Only three event types have
        /// entries, and the numbers are specific to each type (4 and 5 for trustee association).
        /// Any other pair returns String.Empty, which callers treat as "no name".
        /// </summary>
        public static string GetAuditSubTypeDisplayString(int value, EventType et)
        {
            if (et == EventType.AUDITEVT_CHANGE_GROUP_MEMBERSHIP)
            {
                if (value == 0) return Resources.LocalizeStrings.AUDITEVT_CHANGE_GROUP_MEMBERSHIP_JOIN_GRP;
                if (value == 1) return Resources.LocalizeStrings.AUDITEVT_CHANGE_GROUP_MEMBERSHIP_LEAVE_GRP;
            }
            if (et == EventType.AUDITEVT_WIN_ACCT_TRUSTEE_ASSOC)
            {
                if (value == 4) return Resources.LocalizeStrings.AUDITEVT_WIN_ACCT_TRUSTEE_ASSOC_ASSC_WIN_ACCT;
                if (value == 5) return Resources.LocalizeStrings.AUDITEVT_WIN_ACCT_TRUSTEE_ASSOC_DIS_WIN_ACCT;
            }

            if (et == EventType.AUDITEVT_WINDOWS_AUTHENTICATION)
            {
                if (value == 0) return Resources.LocalizeStrings.AUDITEVT_WINDOWS_AUTHENTICATION_GRANT;
                if (value == 1) return Resources.LocalizeStrings.AUDITEVT_WINDOWS_AUTHENTICATION_DENY;
                if (value == 2) return Resources.LocalizeStrings.AUDITEVT_WINDOWS_AUTHENTICATION_REVOKE_GRANT;
                if (value == 3) return Resources.LocalizeStrings.AUDITEVT_WINDOWS_AUTHENTICATION_REVOKE_DENY;
            }
            return String.Empty;
        }
    }
}
