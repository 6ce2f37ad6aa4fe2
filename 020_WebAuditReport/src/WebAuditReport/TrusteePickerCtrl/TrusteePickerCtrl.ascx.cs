/*
 * Searches for trustees and shows the results in a paged grid that refreshes through a client
 * callback. On the first request it either hides the search checkboxes (single mode) or fills the
 * domain list (other modes). On every load it attaches the callback handler and builds the grid's
 * client templates. A callback with five parameters is read into flags and a cleaned search
 * string. It then fills a fresh DataTable from the directory search and the repository's user
 * list, binds the grid and renders it straight into the callback output.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text;

using ComponentArt.Web.UI;

using AuditCommon.Settings;


namespace WebAuditReport.TrusteePickerCtrl
{
    public partial class TrusteePickerCtrl : UserControl
    {
        /// <summary>
        /// Repository whose users FillLFUsers lists; it stays null unless a host sets
        /// RepositoryName.
        /// </summary>
        string m_repositoryName;
        /// <summary>
        /// Base URL of each grid row's icon; GetIconScript appends the query string to it.
        /// </summary>
        private string m_iconPath = "TrusteeIcon.aspx";

        protected HtmlGenericControl LblSearch;
        protected System.Web.UI.WebControls.TextBox TextBoxSearch;
        protected System.Web.UI.WebControls.Button BttnSearch;
        protected HtmlGenericControl checkboxDiv;
        protected System.Web.UI.WebControls.CheckBox cbIncludeLFUsers;
        protected System.Web.UI.WebControls.CheckBox cbIncludeUsers;
        protected System.Web.UI.WebControls.CheckBox cbIncludeGroups;
        protected HtmlGenericControl LblSearchDomain;
        protected HtmlSelect DDSearchDomain;
        protected ComponentArt.Web.UI.CallBack userGridCallback;
        protected ComponentArt.Web.UI.Grid userGrid;
        
        public string IconPath
        {
            get
            {
                return m_iconPath;
            }
            set
            {
                m_iconPath = value;
            }
        }

        /// <summary>
        /// Passes straight through to the grid, so the value set here decides how many rows each
        /// grid page shows.
        /// </summary>
        public int PageSize
        {
            get
            {
                return userGrid.PageSize;
            }
            set
            {
                userGrid.PageSize = value;
            }
        }

        public string RepositoryName
        {
            get
            {
                return m_repositoryName;
            }
            set
            {
                m_repositoryName = value;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Single mode hides the whole checkbox area, and the callback then searches
                // repository users regardless of that flag.
                if (Configuration.Mode == AuditCommon.Settings.Mode.SINGLE)
                {
                    checkboxDiv.Visible = false;
                }
                else
                {
                    LblSearchDomain.InnerText = Resources.LocalizeStrings.DOMAIN_PROMPT;
                    // Domain names come from the remote directory service and are bound as the
                    // select's options.
                    DDSearchDomain.DataSource = AuditRemoting.Client.GetActiveDirectory().GetDomainList();
                    DDSearchDomain.DataBind();

                    DDSearchDomain.Style["width"] = "240px";

                    DDSearchDomain.Visible = true;
                }
            }

            lString.alignGrid(userGrid);

            // Event handlers do not persist between requests, so this one is attached on every
            // load, postbacks and callbacks included.
            userGridCallback.Callback += new CallBack.CallbackEventHandler(userGridCallback_Callback);
            // The client handlers are expected as functions named after the callback's client
            // object ID, such as <id>_beforeCallback.
            userGridCallback.ClientEvents.BeforeCallback = new ClientEvent(userGridCallback.ClientObjectId + "_" + "beforeCallback");
            userGridCallback.ClientEvents.CallbackComplete = new ClientEvent(userGridCallback.ClientObjectId + "_" + "callbackComplete");

            // Row template: an icon cell whose image URL comes from GetIconScript, and a cell
            // showing the item's DisplayName. The ## markers hold client expressions the grid
            // evaluates for each row, and the padding sides come from lString.htmlLeft and
            // htmlRight.
            ComponentArt.Web.UI.ClientTemplate temp = new ComponentArt.Web.UI.ClientTemplate();
            temp.ID = "IconTemplate";
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("<table cellspacing=\"0\" cellpadding=\"2\" border=\"0\">");
            builder.AppendLine("<tr>");
            builder.AppendLine("<td style=\"width: 26px; height: 20px; padding-" + lString.htmlLeft + ": 0px; padding-" + lString.htmlRight + ": 4px;\" align=\"center\">");
            builder.AppendLine(string.Format("<img src=\" {0} \" alt=\"\" /></td>", GetIconScript()));
            builder.AppendLine("<td>");
            builder.AppendLine("<div class=\"userSelectItem\">");
            builder.AppendLine("## DataItem.GetMember('DisplayName').Value ## ");
            builder.AppendLine("</div>");
            builder.AppendLine("</td>");
            builder.AppendLine("</tr>");
            builder.AppendLine("</table>");
            temp.Text = builder.ToString();

            userGrid.ClientTemplates.Add(temp);
            AddPagerTemplate();
        }

        /// <summary>
        /// Fills the localized PAGER_TEXT format with client expressions for the one-based page
        /// number, the page count and the record count. For example, page index 0 of 3 pages shows
        /// as 1 and 3.
        /// </summary>
        private void AddPagerTemplate()
        {
            ComponentArt.Web.UI.ClientTemplate pagerInfoTemplate = new ComponentArt.Web.UI.ClientTemplate();
            pagerInfoTemplate.ID = "PagerInfoTemplate";
            pagerInfoTemplate.Text = string.Format(Resources.LocalizeStrings.PAGER_TEXT, "<b>## Parent.CurrentPageIndex + 1 ##</b>",
    "<b>## Parent.PageCount ##</b>", "## Parent.RecordCount ##");

            userGrid.ClientTemplates.Add(pagerInfoTemplate);

            userGrid.PagerInfoClientTemplateId = pagerInfoTemplate.ID;
        }

        /// <summary>
        /// Recreated by setupDataTable on each callback and filled by FillUsers and FillLFUsers
        /// before the grid binds to it.
        /// </summary>
        DataTable userTable = null;

        /// <summary>
        /// These column names must match the keys FillUsers and FillLFUsers write and the members
        /// the client templates read, such as DisplayName, Type, IsUser and IsDisabled.
        /// </summary>
        private void setupDataTable()
        {
            userTable = new DataTable();
            
            DataColumn trusteeSidColumn = new DataColumn("TrusteeSid", Type.GetType("System.String"));
            DataColumn displayColumn = new DataColumn("DisplayName", Type.GetType("System.String"));
            DataColumn accountColumn = new DataColumn("AccountName", Type.GetType("System.String"));
            DataColumn isUserColumn = new DataColumn("IsUser", typeof(bool));
            DataColumn typeColumn = new DataColumn("Type", Type.GetType("System.String"));
            DataColumn trusteeTypeColumn = new DataColumn("TrusteeType", Type.GetType("System.String"));
            DataColumn isDisabledColumn = new DataColumn("IsDisabled", typeof(bool));

            userTable.Columns.Add(trusteeSidColumn);
            userTable.Columns.Add(displayColumn);
            userTable.Columns.Add(accountColumn);
            userTable.Columns.Add(isUserColumn);
            userTable.Columns.Add(typeColumn);
            userTable.Columns.Add(trusteeTypeColumn);
            userTable.Columns.Add(isDisabledColumn);
        }

        /// <summary>
        /// Each query value is a client expression. TrusteeType becomes TRUSTEE_DOMAIN when the
        /// row's Type matches /^[A-Z]$/ and TRUSTEE_LF otherwise. IsUser and IsDisabled become
        /// 'true' or 'false'.
        /// </summary>
        protected string GetIconScript()
        {
            return string.Format("{0}?TrusteeType={1}&IsUser={2}&IsDisabled={3}", IconPath,
                    "## !!(DataItem.GetMember('Type').Value.match(/^[A-Z]$/,'ig')) ? 'TRUSTEE_DOMAIN': 'TRUSTEE_LF' ##",
                    "## DataItem.GetMember('IsUser').Value ? 'true': 'false' ##",
                    "## DataItem.GetMember('IsDisabled').Value ? 'true': 'false' ##");
        }

        private string sanitizeSearchString(string input)
        {
            // Angle brackets and single quotes are stripped after URL decoding, so encoded forms of
            // those characters are removed as well.
            string filterString = System.Web.HttpUtility.UrlDecode(input);
            // Example: "%3Cab%27c%3E" decodes to "<ab'c>" and comes out as "abc"; a plus sign
            // decodes to a space.
            filterString = filterString.Replace("<", "").Replace(">", "").Replace("'", "");
            return filterString;
        }

        private void userGridCallback_Callback(object sender, CallBackEventArgs e)
        {
            bool searchLFUsers = false;
            bool searchUsers = false;
            bool searchGroups = false;

            // Expected order: search text, domain, then the repository-user, directory-user and
            // group flags as text. With any other count, nothing is rendered into the callback
            // output.
            if (e.Parameters.Length == 5)
            {
                string searchString = sanitizeSearchString(e.Parameters[0]);
                string domainString = e.Parameters[1];

                string fsearchLFUsers = e.Parameters[2];
                if (fsearchLFUsers != null)
                {
                    // TryParse accepts true or false in any letter case and leaves the flag false
                    // for anything else.
                    bool.TryParse(fsearchLFUsers, out searchLFUsers);
                }

                string fsearchUsers = e.Parameters[3];
                if (fsearchUsers != null)
                {
                    bool.TryParse(fsearchUsers, out searchUsers);
                }

                string fsearchGroups = e.Parameters[4];
                if (fsearchGroups != null)
                {
                    bool.TryParse(fsearchGroups, out searchGroups);
                }

                setupDataTable();        

                // Directory users and groups are searched only in multi mode. Repository users are
                // always searched in single mode, whatever their flag says.
                if (Configuration.Mode == AuditCommon.Settings.Mode.MULTI)
                {
                    FillUsers(searchString, domainString, searchUsers, searchGroups);
                }
                FillLFUsers(searchString, searchLFUsers || Configuration.Mode == AuditCommon.Settings.Mode.SINGLE);
                


                // The grid binds to the freshly filled table and renders its HTML directly into
                // e.Output, which the client receives as the callback result.
                userGrid.AllowEditing = false;
                userGrid.AllowMultipleSelect = false;
                userGrid.DataSource = userTable;
                userGrid.DataBind();

                userGrid.AllowMultipleSelect = true;
                userGrid.RenderControl(e.Output);
            }
        }

        private void FillUsers(string searchString, string domainString, bool searchUsers, bool searchGroups)
        {
            // Returns without a remote call when neither users nor groups are requested.
            if (!searchUsers && !searchGroups)
            {
                return;
            }

            AuditRemoting.IActiveDirectory ads = AuditRemoting.Client.GetActiveDirectory();

            // Each result must contain DisplayName, TrusteeSid, IsUser, IsDisabled and
            // AccountName, and IsUser must be a boolean because it is cast below.
            List<Dictionary<string, object>> users = ads.SearchByString(domainString, searchUsers, searchGroups, searchString);

            foreach (Dictionary<string, object> user in users)
            {
                DataRow row = userTable.NewRow();
                row["DisplayName"] = user["DisplayName"];
                row["TrusteeSid"] = user["TrusteeSid"];
                row["IsUser"] = user["IsUser"];
                // Both labels derive from IsUser: a user gets "Windows User" and "U", a group gets
                // "Windows Group" and "G".
                row["TrusteeType"] = (bool)user["IsUser"] ? "Windows User" : "Windows Group";
                row["Type"] = (bool)user["IsUser"] ? "U" : "G";
                row["IsDisabled"] = user["IsDisabled"];
                row["AccountName"] = user["AccountName"];
                userTable.Rows.Add(row);
            }
        }

        private void FillLFUsers(string searchString, bool bSearchLFUsers)
        {
            if (!bSearchLFUsers)
            {
                return;
            }

            string tableName = "Users";
            // Rows come from the remote trustee service for RepositoryName, and each row is read
            // through its trustee column.
            DataTable table = AuditRemoting.Client.GetTrusteePickerCtrlObject().FillLFUsers(RepositoryName, searchString, tableName);

            foreach (DataRow row in table.Rows)
            {
                // pass to the client only if the user name does not contain the \ character
                var item = row["trustee"] as string;
                // Null and non-string trustee values are skipped as well, because as string yields
                // null for them.
                if (!string.IsNullOrEmpty(item) && !item.Contains(@"\"))
                {
                    DataRow newRow = userTable.NewRow();
                    // The trustee name serves as both the SID and the display name, and
                    // AccountName is left unset for these rows.
                    newRow["TrusteeSid"] = item;
                    newRow["DisplayName"] = item;
                    newRow["Type"] = "u";
                    newRow["TrusteeType"] = "Obnevio User";
                    newRow["IsUser"] = true;
                    newRow["IsDisabled"] = false;

                    userTable.Rows.Add(newRow);
                }
            }
        }
    }
}
