using System.Web.SessionState;

namespace WebAuditReport
{
    /// <summary>
    /// The report page's layout (pane sizes and which panes are hidden), one per report in the session.
    /// </summary>
    internal class ReportUI
    {
        public int TopPaneHeight = 200;
        public int LeftPaneWidth = 250;
        public bool TopPaneHidden;
        public bool LeftPaneHidden;

        public static ReportUI GetInstance(string guid, HttpSessionState session)
        {
            ReportUI ui = session["ui_" + guid] as ReportUI;
            if (ui == null)
                session["ui_" + guid] = ui = new ReportUI();
            return ui;
        }
    }
}
