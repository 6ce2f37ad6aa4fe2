/*
 * Base page for the report pages, which keeps each report's state in session under an ID held in a
 * hidden form field. Page_Init creates that field and fills it on the first request. The
 * ReportState, ReportUI and param properties then look up session data by that ID each time they
 * are read. The two reset methods clear the state and then select or unselect the auto-selected
 * columns of the first options entry.
 */
using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebAuditReport
{
    /// <summary>
    /// Base class for search pages
    /// </summary>
    public class AuditPage : Page
    {
        /// <summary>
        /// Each read calls ReportState.Get again with the current ReportGuid, because nothing is
        /// cached on the page.
        /// </summary>
        public ReportState ReportState
        {
            get
            {
                return ReportState.Get(ReportGuid, Session);
            }
        }

        internal ReportUI ReportUI
        {
            get
            {
                return ReportUI.GetInstance(ReportGuid, Session);
            }
        }

        public OverallReportParams param
        {
            get
            {
                return ReportState.Params;
            }
        }
        // Image list:

        // lookup (from LFUser_list.htm...)
        public static string IMG_LFUSER = "icons/lfuser.gif";
        public static string IMG_LFGROUP = "icons/lfgroup.gif";
        public static string IMG_DOMAINUSER = "icons/user.gif";
        public static string IMG_DOMAINGROUP = "icons/group.gif";

        // tick mark (Columns.htm, ...)
        public static string IMG_TICK = "icons/round-tick.jpg";

        // spacers (Columns.htm, ...)
        public static string IMG_BLANK = "spacer.gif";

        // Criterion set flags
        public static string IMG_CRITERION = "flag_none.gif";
        public static string IMG_USEDCRITERION = "flag_red.gif";

        private HiddenField m_reportGuidControl;

        /// <summary>
        /// Reading this before Page_Init has created the hidden field throws
        /// NullReferenceException.
        /// </summary>
        public string ReportGuid
        {
            get
            {
                return m_reportGuidControl.Value;
            }
        }

        protected AuditCommon.Settings.Mode AuditMode = AuditCommon.Settings.Configuration.Mode;

        /// <summary>
        /// The field is added on every request, postbacks included, so that the posted ID has a
        /// control with the same ID to load into.
        /// </summary>
        protected virtual void Page_Init(object sender, EventArgs e)
        {
            m_reportGuidControl = new HiddenField();
            m_reportGuidControl.ID = "ReportGuidControl";
            Form.Controls.Add(m_reportGuidControl);

            // Only the first request sets the ID. On postbacks and callbacks the value comes back
            // from the posted form, which ASP.NET loads after Init, so ReportGuid is still empty
            // during Init then.
            if (!this.IsPostBack && !this.IsCallback)
            {
                string id = Request.QueryString["searchId"];
                // A missing searchId starts a new report under a fresh GUID, while a supplied one
                // is used as it is.
                if (id == null)
                {
                    id = Guid.NewGuid().ToString();
                }

                m_reportGuidControl.Value = id;
            }
        }


        public void ResetSearchParams()
        {
            ReportState.Reset(ReportGuid, Session);
            // The options must hold at least one entry when not null, because only options[0] is
            // changed.
            if (this.ReportState.Params.options != null)
            {
                this.ReportState.Params.options[0].SelectAllAutoSelectedColumns();
            }
        }

        public void LoadResetSearchParams()
        {
            ReportState.Reset(ReportGuid, Session);
            if (this.ReportState.Params.options != null)
            {
                this.ReportState.Params.options[0].UnselectAllAutoSelectedColumns();
            }
        }

        protected string JSEncode(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in s)
            {
                sb.AppendFormat(@"\u{0:x4}", (int)c);
            }

            return sb.ToString();
        }
    }
}
