using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.UI.Adapters;
using AuditCommon.Settings;

namespace WebAuditConfig
{
    public class AuditDataDisplayGrid : System.Web.UI.UserControl
    {
        protected ScriptManagerProxy ScriptManagerProxy1;
        protected ScriptManagerProxy ScriptManagerProxy2;
        protected HtmlGenericControl mygrid;
        protected DateRangePickerDialog DateRangePickerDlg1;

        /// <summary>
        /// Eight non-breaking space entities, held as raw HTML text.
        /// </summary>
        public string SPACER = "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Rows are created dynamically, so they are rebuilt on every request, postbacks
            // included; skipping this on a postback would leave mygrid empty.
            PopulateDataRanges();
        }

        /// <summary>
        /// Returns the first entry whose repository name equals Repository by an exact,
        /// case-sensitive comparison, or null when none does or the array is empty.
        /// </summary>
        private static AuditRemoting.ConfigInfo FindRepositoryFromConfigInfoArray(AuditRemoting.IConfig config, string Repository)
        {
            AuditRemoting.ConfigInfo[] configInfoArray = config.GetRepositories();

            foreach (AuditRemoting.ConfigInfo info in configInfoArray)
            {
                if (info.LfInfo.RepositoryName == Repository)
                    return info;
            }

            return null;
        }

        private void PopulateDataRanges()
        {
            AuditRemoting.IConfig config = AuditRemoting.Client.GetConfiguration();

            AuditRemoting.ConfigInfo[] configInfoArray = config.GetRepositories();
            int count = 0;
            int nrOfRepositories = configInfoArray.Length;
            foreach (AuditRemoting.ConfigInfo info in configInfoArray)
            {
                AuditRemoting.ObnevioInfo lfInfo = info.LfInfo;

                info.GetDateRanges();

                TableRow repositoryRow = new TableRow();
                // Even counts give RowClass and odd counts give AlternatingRowClass, so the first,
                // third and fifth rows share one style.
                repositoryRow.CssClass = ((count%2) == 0 ? "RowClass" : "AlternatingRowClass");
                repositoryRow.Attributes.Add("nowrap", "true");
                repositoryRow.Attributes.Add("id", lfInfo.RepositoryName);
                repositoryRow.Style["height"] = "20px";
                TableCell cell1 = new TableCell();

                HtmlGenericControl checkAndtext = new HtmlGenericControl();
                checkAndtext.TagName = "div";
                HtmlGenericControl expanderPlus = new HtmlGenericControl();
                expanderPlus.TagName = "span";
                expanderPlus.Attributes.Add("id", lfInfo.RepositoryName + "plus");
                checkAndtext.Controls.Add(expanderPlus);
                HtmlGenericControl repositoryLabel = new HtmlGenericControl();
                repositoryLabel.TagName = "span";
                repositoryLabel.Attributes.Add("class", "DataSourceItem");
                // Shared mode shows the HTML-encoded repository name; any other mode shows the
                // fixed text "Repository".
                repositoryLabel.InnerHtml = AuditCommon.Settings.Configuration.Mode == Mode.Shared ? HttpUtility.HtmlEncode(lfInfo.RepositoryName) : "Repository";
                // The capacity script registered below is handed the ClientID that results from
                // this ID, so the two stay tied together.
                repositoryLabel.ID = "percentCapacity_" + lfInfo.RepositoryName;
                checkAndtext.Controls.Add(repositoryLabel);
                cell1.Controls.Add(checkAndtext);
                repositoryRow.Cells.Add(cell1);

                TableCell cell2 = new TableCell();
                repositoryRow.Controls.Add(cell2);

                TableCell cell3 = new TableCell();
                repositoryRow.Controls.Add(cell3);
                HtmlGenericControl addDataLink = new HtmlGenericControl();
                addDataLink.TagName = "a";
                addDataLink.Attributes["href"] = "#";
                addDataLink.InnerText = (string)this.GetGlobalResourceObject("Strings", "ADD_DATA");
                addDataLink.Attributes["onclick"] =
                    string.Format("addDataButtonClick('{0}'); return false;", ConfigPage.JSEncode(lfInfo.RepositoryName));
                cell3.Controls.Add(addDataLink);

                TableCell cell4 = new TableCell();
                repositoryRow.Controls.Add(cell4);

                mygrid.Controls.Add(repositoryRow);

                count++;

                // count is already incremented, so the keys run myScript01, myScript02 and so on.
                // Distinct keys are needed because a second registration under the same type and
                // key is ignored. The expander flag is true only when exactly one repository
                // exists.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "myScript0" + count,
                    "<script language=JavaScript>CreateDatabaseExpander(" + (nrOfRepositories == 1 ? "true" : "false") + ",'" + ConfigPage.JSEncode(lfInfo.RepositoryName) + "')</script>");
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "capacityScript" + count, string.Format("<script language=JavaScript>UpdatePercentCapacity('{0}', '{1}')</script>", ConfigPage.JSEncode(lfInfo.RepositoryName), ConfigPage.JSEncode(repositoryLabel.ClientID)));
            }
        }
    }
}
