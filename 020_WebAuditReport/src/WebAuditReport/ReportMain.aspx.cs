using System;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;

namespace WebAuditReport
{
    /// <summary>
    /// The report page of one repository's audit data: the report grid with its pager, the
    /// event types, columns and filters of the report, the chart and the export to CSV.
    /// Opened from the start page as ReportMain.aspx?searchId=&lt;report&gt;&amp;repo=&lt;repository&gt;.
    /// </summary>
    public partial class ReportMain : AuditPage
    {
        protected WebAuditReport.ReportCtrl.ReportCtrl ReportCtrl1;
        protected HiddenField SplitExport;
        protected Literal RepositoryName;

        protected override void OnError(EventArgs e)
        {
            Server.Transfer("ErrorPage.aspx");
        }

        protected override void Page_Init(object sender, EventArgs e)
        {
            base.Page_Init(sender, e);
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
        }

        /// <summary>Runs before the controls load: the report (named by the posted ReportGuidControl on a postback) is known here.</summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // A report opened by its link alone (no report in the session yet) takes the repository
            // from the link; either way only a repository the start page offers the user is shown.
            string repository = string.IsNullOrEmpty(param.SelAuditRepository) ? Request.QueryString["repo"] : param.SelAuditRepository;
            if (!PermissionHelper.GetRepositoriesForCurrentUser(Context).Contains(repository, StringComparer.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException(Resources.LocalizeStrings.NO_PERMISSION);
            param.SelAuditRepository = repository;
            ReportCtrl1.RepositoryName = param.SelAuditRepository;
            RepositoryName.Text = HttpUtility.HtmlEncode(param.SelAuditRepository);
        }

        /// <summary>
        /// Sends the whole report as a zip of CSV files, split into parts of the grid's split
        /// size when the page asks for it (SplitExport "true").
        /// </summary>
        public void DownloadCSV(object sender, EventArgs e)
        {
            bool split;
            bool.TryParse(SplitExport.Value, out split);
            ReportCtrl1.Export(Resources.LocalizeStrings.DEFAULT_REPORT_EXPORT_FILENAME, split);
        }
    }
}
