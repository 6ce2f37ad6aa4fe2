/*
 * User control showing a repository's allowed and denied trustees in a ComponentArt grid with
 * Allow and Deny check box columns. LoadGrid does the work. It adds the icon client template and
 * rebuilds the grid columns, then creates a DataTable whose column names match the grid's data
 * fields. It fills one row per allowed trustee and one per denied trustee from the report
 * configuration, then binds. Page_Load wires the client check-change handler and loads the first
 * repository; the hosting page calls LoadGrid again with another name during its callback.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using AuditRemoting;
using System.Collections.Generic;

namespace WebAuditConfig
{
    public class PermissionsConfigCtrl : System.Web.UI.UserControl
    {
        protected ComponentArt.Web.UI.Grid topGrid;

        /// <summary>
        /// Page that serves trustee icons; GetIconScript appends the query string to it.
        /// </summary>
        private string m_iconPath = "TrusteeIcon.aspx";

        private string m_repoName = "";

        public string RepoName
        {
            get
            {
                return m_repoName;
            }
            set
            {
                m_repoName = value;
            }
        }

        private string m_repoSource = "";

        public string RepoSource
        {
            get
            {
                return m_repoSource;
            }
            set
            {
                m_repoSource = value;
            }
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // The handler name is built from this instance's ClientID. For example, ClientID
            // "permCtrl" gives "permCtrl.onItemBeforeCheckChange", so client script must expose
            // that function on an object of that name.
            topGrid.ClientEvents.ItemBeforeCheckChange = new ComponentArt.Web.UI.ClientEvent(string.Format("{0}.{1}", ClientID, "onItemBeforeCheckChange"));

             IReportConfig reportConfig = Client.GetReportConfiguration();
            List<ConfigInfo> RepositoryInfoList = reportConfig.GetAllRepositories();

            // With a null or empty repository list nothing is loaded here and the grid is not
            // bound during Page_Load.
            if (RepositoryInfoList != null && RepositoryInfoList.Count > 0)
            {
                string tempRepo;
                // The default view is the first repository in the order GetAllRepositories
                // returns.
                tempRepo = RepositoryInfoList[0].LfInfo.RepositoryName;
                LoadGrid(tempRepo);
            }
        }

        protected void SetupClientTemplates()
        {

            ComponentArt.Web.UI.ClientTemplate IconTemplate = new ComponentArt.Web.UI.ClientTemplate();
            IconTemplate.ID = "IconTemplate";
            // The ## markers enclose client-side expressions. Each cell renders an img whose src
            // comes from GetIconScript, followed by the row's DisplayName text.
            IconTemplate.Text = string.Format("<img src=\" ## {0} ## \"> ## DataItem.getMember(\"DisplayName\").get_value() ##", GetIconScript());
            topGrid.ClientTemplates.Add(IconTemplate);
        }

        protected void SetupGridColumns()
        {
            ComponentArt.Web.UI.GridLevel level = topGrid.Levels[0];
            // Columns are cleared first so that each call to LoadGrid rebuilds the same seven
            // columns instead of appending more.
            level.Columns.Clear();

            ComponentArt.Web.UI.GridColumn col = new ComponentArt.Web.UI.GridColumn();
            col.DataField = "Trustee";
            col.HeadingText = lString.localize("TRUSTEE");
            col.Visible = true;
            // The Trustee column is drawn through IconTemplate, so the cell shows an icon and the
            // display name rather than the raw Trustee value.
            col.DataCellClientTemplateId = "IconTemplate";
            level.Columns.Add(col);

            col = new ComponentArt.Web.UI.GridColumn();
            col.DataField = "DisplayName";
            col.HeadingText = lString.localize("DISPLAY_NAME");
            // Hidden columns still carry their values to the client, where the template reads
            // DisplayName, TrusteeType and IsUser through DataItem.getMember.
            col.Visible = false;
            level.Columns.Add(col);

            col = new ComponentArt.Web.UI.GridColumn();
            col.DataField = "TrusteeSid";
            col.HeadingText = "TrusteeSid";
            col.Visible = false;
            level.Columns.Add(col);

            col = new ComponentArt.Web.UI.GridColumn();
            col.DataField = "Allow";
            col.HeadingText = lString.localize("ALLOW");
            col.Visible = true;
            // Allow and Deny render as check boxes bound to the boolean Allow/Deny fields, each 80
            // wide.
            col.ColumnType = ComponentArt.Web.UI.GridColumnType.CheckBox;
            col.Width = 80;
            level.Columns.Add(col);

            col = new ComponentArt.Web.UI.GridColumn();
            col.DataField = "Deny";
            col.HeadingText = lString.localize("DENY");
            col.Visible = true;
            col.Width = 80;
            col.ColumnType = ComponentArt.Web.UI.GridColumnType.CheckBox;
            level.Columns.Add(col);

            col = new ComponentArt.Web.UI.GridColumn();
            col.DataField = "TrusteeType";
            col.HeadingText = "";
            col.Visible = false;
            level.Columns.Add(col);

            col = new ComponentArt.Web.UI.GridColumn();
            col.DataField = "IsUser";
            col.HeadingText = "";
            col.Visible = false;
            level.Columns.Add(col);
        }

        protected DataTable SetupDataTableColumns()
        {
            // Column names must equal the grid's DataField names set in SetupGridColumns, or the
            // grid cells bind to nothing.
            DataTable permTable = new DataTable("permissionsTable");
            DataColumnCollection colCol = permTable.Columns;
            DataColumn pipe;

            pipe = colCol.Add("DisplayName", typeof(string));
            pipe.ColumnName = "DisplayName";
            pipe.Caption = lString.localize("DISPLAY_NAME");

            pipe = colCol.Add("Trustee", typeof(string));
            pipe.ColumnName = "Trustee";
            pipe.Caption = lString.localize("TRUSTEE");

            pipe = colCol.Add("Allow", typeof(bool));
            pipe.ColumnName = "Allow";
            pipe.Caption = lString.localize("ALLOW");

            pipe = colCol.Add("Deny", typeof(bool));
            pipe.ColumnName = "Deny";
            pipe.Caption = lString.localize("DENY");

            pipe = colCol.Add("TrusteeType", typeof(string));
            pipe.ColumnName = "TrusteeType";
            pipe.Caption = lString.localize("TRUSTEE_TYPE");

            pipe = colCol.Add("IsUser", typeof(string));
            pipe.ColumnName = "IsUser";
            pipe.Caption = lString.localize("IS_TRUSTEE_USER");

            pipe = colCol.Add("TrusteeSid", typeof(string));
            pipe.ColumnName = "TrusteeSid";
            pipe.Caption = "TrusteeSid";
            return permTable;
        }

        /// <summary>
        /// Everything is rebuilt on each call (template, columns, table), so the same instance can
        /// be reloaded for another repository during a callback.
        /// </summary>
        public void LoadGrid(String repoName)
        {
            SetupClientTemplates();
            SetupGridColumns();

            DataTable permTable = SetupDataTableColumns();
            DataRowCollection rowCol = permTable.Rows;

            IReportConfig reportConfig = Client.GetReportConfiguration();
            List<ConfigInfo> RepositoryInfoList = reportConfig.GetAllRepositories();

            // If no repository exists at all, the trustee queries are skipped and an empty table
            // is bound.
            if (RepositoryInfoList != null && RepositoryInfoList.Count > 0)
            {
                List<TrusteeInfo> allowedTrustees = reportConfig.GetAllowedTrustees(repoName);
                List<TrusteeInfo> deniedTrustees = reportConfig.GetDeniedTrustees(repoName);

                DataRow row;
                // Allowed trustees come first, then denied ones. A trustee in both lists gets two
                // rows, one checked Allow and one checked Deny. Every row gets TrusteeType
                // "TRUSTEE_DOMAIN".
                foreach (TrusteeInfo allowed in allowedTrustees)
                {
                    row = permTable.NewRow();
                    row["DisplayName"] = allowed.DisplayName;
                    row["Allow"] = true;
                    row["Deny"] = false;
                    row["TrusteeType"] = "TRUSTEE_DOMAIN";
                    row["IsUser"] = allowed.IsUser;
                    row["TrusteeSid"] = allowed.TrusteeSid;
                    rowCol.Add(row);
                }

                foreach (TrusteeInfo denied in deniedTrustees)
                {
                    row = permTable.NewRow();
                    row["DisplayName"] = denied.DisplayName;
                    row["Allow"] = false;
                    row["Deny"] = true;
                    row["TrusteeType"] = "TRUSTEE_DOMAIN";
                    row["IsUser"] = denied.IsUser;
                    row["TrusteeSid"] = denied.TrusteeSid;
                    rowCol.Add(row);
                }
            }
            // Marks all added rows as unchanged, so the bound table starts with no pending
            // changes.
            permTable.AcceptChanges();

            lString.alignGrid(topGrid);
            topGrid.DataSource = permTable;
            topGrid.DataBind();
        }

        /// <summary>
        /// Returns a JavaScript string expression, not a URL. With TrusteeType "TRUSTEE_DOMAIN" and
        /// IsUser "True" it evaluates on the client to
        /// "TrusteeIcon.aspx?TrusteeType=TRUSTEE_DOMAIN&amp;IsUser=True".
        /// </summary>
        protected string GetIconScript()
        {
            return string.Format("'{0}?' + 'TrusteeType=' + (DataItem.getMember('TrusteeType').get_value()) + '&IsUser=' + (DataItem.getMember('IsUser').get_value())", m_iconPath);
        }
    }
}
