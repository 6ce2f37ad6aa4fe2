/*
 * Renders the current user's saved reports as rows of an HTML table and publishes the same list to
 * client script as a JavaScript variable. BuildTable runs from CreateChildControls and again on
 * each Reload. It keeps the rows that were already in the markup and replaces only the rows it
 * added itself. GetReportList supplies the data. It substitutes an empty table plus an error
 * message when loading fails, and a single placeholder row when the user has no reports. MakeMenu
 * builds each row's action menu, hiding entries according to the report's shared flag and CanEdit.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Script.Serialization;
using System.Security.Cryptography;

using AuditCommon;


namespace WebAuditReport
{
    public partial class ReportListCtrl : System.Web.UI.UserControl
    {
        protected Literal ErrorLiteral;
        protected HtmlTable reportTable;

        private string imagePath = "images/";

        /// <summary>
        /// Number of rows the table had before the first build; -1 means it has not been recorded
        /// yet. Every row beyond this count belongs to BuildTable.
        /// </summary>
        private int baseRowCount = -1;
        /// <summary>
        /// Counts completed builds so that each build registers its client script under a different
        /// key.
        /// </summary>
        private int buildCount;

        public string ImagePath
        {
            get
            {
                return imagePath;
            }
            set
            {
                imagePath = value;
            }
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            BuildTable();
        }

        /// <summary>
        /// Calling this after the table is already built replaces the rows it added earlier.
        /// </summary>
        public void Reload()
        {
            BuildTable();
        }

        public bool CanEdit { get; set; }

        private void BuildTable()
        {
            // The count is recorded only on the first build, so later builds don't treat report
            // rows added earlier as markup rows. Example: the markup has 1 header row and the
            // first build adds 3 reports, giving 4 rows. Reload then removes rows back down to 1
            // before adding fresh ones.
            if (baseRowCount < 0)
                baseRowCount = reportTable.Rows.Count;
            while (reportTable.Rows.Count > baseRowCount)
                reportTable.Rows.RemoveAt(reportTable.Rows.Count - 1);
            var reports = GetReportList();
            foreach (DataRow report in reports.Rows)
            {
                // The shared column is cast directly, so every row must hold a non-null boolean
                // there; the placeholder row from GetReportList sets it to false.
                bool shared = (bool)report["shared"];
                var tableRow = new HtmlTableRow();
                // The first cell holds the shared icon only for shared reports and stays empty
                // otherwise, which keeps the columns aligned.
                tableRow.Cells.Add(new HtmlTableCell { });            
                if (shared) {
                    string svg = "<svg class=\"icon-shared\" xmlns=\"http://www.w3.org/2000/svg\"><use xlink:href=\"images/icons/audit_trail.svg#success\"/></svg>";
                    tableRow.Cells[0].Controls.Add(new LiteralControl(svg));
                }
                tableRow.Cells.Add(new HtmlTableCell { InnerText = report["name"].ToString() });
                tableRow.Cells.Add(new HtmlTableCell { InnerText = report["modify_date"].ToString() });
                // The menu is inserted as raw HTML. The name and date cells use InnerText and are
                // encoded; a null modify_date renders as an empty cell.
                tableRow.Cells.Add(new HtmlTableCell { InnerHtml = MakeMenu(shared) });
                reportTable.Rows.Add(tableRow);
            }
           
            // Add list of reports to client
            string scriptKey = buildCount == 0 ? "reportList" : "reportList" + buildCount;
            buildCount++;
            // A client script block whose type and key are already registered is ignored. So the
            // first build uses "reportList" and later builds append the count, for example
            // "reportList1" on the first Reload. Each block reassigns the same global reportList,
            // so the block emitted last holds the list.
            Page.ClientScript.RegisterClientScriptBlock(this.GetType(),
                scriptKey,
                "var reportList = " + SerializeReportList(reports) + ";\r\n",
                 true);
        }

        /// <summary>
        /// Copies only shared, name and reportPath from each row, producing JSON like
        /// [{"shared":false,"name":"Q1","reportPath":...}]. The table must contain all three
        /// columns.
        /// </summary>
        private string SerializeReportList(DataTable table)
        {
            var reportList = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>();
            foreach (DataRow report in table.Rows)
            {
                var reportInfo = new System.Collections.Generic.Dictionary<string, object>();
                foreach (string property in new string[] {"shared", "name", "reportPath"})
                {
                    reportInfo[property] = report[property];
                }
                reportList.Add(reportInfo);
            }
            return new JavaScriptSerializer().Serialize(reportList);
        }

        /// <summary>
        /// For a shared report the share entry gets a hidden style ({4}). Without CanEdit the
        /// rename, open-in-new-tab and delete entries get it ({5}); otherwise each placeholder
        /// receives an empty string.
        /// </summary>
        private string MakeMenu(bool shared)
        {
            string disableShare = shared ? " style=\"display: none;\"" : "";
            string disableEdit = CanEdit ? "" : " style=\"display: none;\"";
            string htmlMenu = string.Format(
@"<div class=""btn-group"">
  <button type=""button"" class=""btn btn-icn btn-default actions dropdown-toggle"" data-toggle=""dropdown"" aria-expanded=""false"">
     <svg class=""AT-icon"" xmlns=""http://www.w3.org/2000/svg"">
        <use xlink:href=""images/icons/audit_trail.svg#overflow""/>
    </svg>
  </button>
  <ul class=""dropdown-menu"" role=""menu"">
    <li {4}><a href=""#"">{3}</a></li>
    <li {5}><a href=""#"">{0}</a></li>
    <li {5}><a href=""#"">{1}</a></li>
    <li {5}><a href=""#"">{2}</a></li>
  </ul>
</div>",
                Resources.LocalizeStrings.RENAME,
                Resources.LocalizeStrings.OPEN_IN_NEW_TAB,
                Resources.LocalizeStrings.DELETE,
                Resources.LocalizeStrings.SHARE,
                disableShare,
                disableEdit);
            return htmlMenu;
        }

        /// <summary>
        /// Returns the user's reports from ReportManager. If reading the user name or listing the
        /// reports throws, the method returns an empty table with id, name, modify_date and shared
        /// columns. It also shows a localized load error in ErrorLiteral.
        /// </summary>
        protected DataTable GetReportList()
        {
            DataTable result;
            string username;
            try
            {
                username = AuditCommon.Authentication.Identity.GetUserName(HttpContext.Current);
                result = ReportManager.List_Reports(username);
            }
            catch (Exception)
            {
                result = new DataTable();

                result.Columns.Add("id", typeof(short));
                result.Columns.Add("name", typeof(string));
                result.Columns.Add("modify_date", typeof(DateTime));

                result.Columns.Add("shared", typeof(bool));

            	ErrorLiteral.Text = lString.localize("REPORTLISTCTRL_ASPX_CS_LOAD_ERROR");
                return result;
            }

            // An empty result gets one placeholder row with id -1 and a localized no-saved-reports
            // name, so the table shows a message instead of nothing.
            if (result.Rows.Count == 0)
            {
                DataRow row = result.NewRow();
                result.Rows.Add(row);
                row["id"] = -1;
                row["name"] = lString.localize("REPORTLISTCTRL_ASPX_CS_NO_SAVED_REPORT");
                row["shared"] = false;
            }

            return result;
        }
    }
}
