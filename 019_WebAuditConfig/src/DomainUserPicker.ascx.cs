/*
 * A search control for domain users and groups that runs through a client callback and renders the
 * matching rows into a grid. On the first request the domain list is loaded from the Active
 * Directory service. On every load it attaches the callback handler and builds the row and pager
 * client templates. A callback carries the search text, domain and two type flags. FillUsers
 * queries the service, copies each result dictionary into a DataTable row, binds the grid and
 * selects the first row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.DirectoryServices;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ComponentArt.Web.UI;
using AuditCommon.Settings;
using AuditRemoting;

namespace WebAuditConfig
{
    public partial class DomainUserPicker : System.Web.UI.UserControl
    {
        /// <summary>
        /// objectCategory and objectClass values used in the LDAP filters.
        /// </summary>
        private const string user = "user";
        private const string group = "group";
        private const string computer = "computer";

        /// <summary>
        /// Only anywhere is ever assigned, which puts a leading '*' on each filter term.
        /// </summary>
        private enum SearchMode
        {
            anywhere = 0,
            startsWith = 1
        }

        string m_iconPath = "TrusteeIcon.aspx";
        /// <summary>
        /// Gets or sets the icon path.
        /// </summary>
        /// <value>The icon path.</value>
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

        ///<summary>
        /// Gets or sets the number of Users displayed per page
        ///</summary>
        public int PageSize
        {
            // Delegates straight to the grid, so the value only lasts as long as the grid instance
            // does.
            get
            {
                return userGrid.PageSize;
            }
            set
            {
                userGrid.PageSize = value;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every load so column alignment follows the current culture's direction.
            lString.alignGrid(userGrid);

            if (!Page.IsPostBack)
            {
                DDSearchDomain.DataSource = DomainsDataSource();
                DDSearchDomain.DataBind();

            }

            // Server event handlers are not kept between requests, so the callback handler is
            // attached again on every load.
            userGridCallback.Callback += new CallBack.CallbackEventHandler(userGridCallback_Callback);
            // Client handlers are named "ClientObjectId_beforeCallback" and
            // "ClientObjectId_callbackComplete".
            userGridCallback.ClientEvents.BeforeCallback = new ClientEvent(String.Format("{0}_{1}", userGridCallback.ClientObjectId, "beforeCallback"));
            userGridCallback.ClientEvents.CallbackComplete = new ClientEvent(String.Format("{0}_{1}", userGridCallback.ClientObjectId, "callbackComplete"));

            ClientTemplate t_users = new ClientTemplate();
            t_users.ID = "IconTemplate";

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendLine("<table cellspacing=\"0\" cellpadding=\"2\" border=\"0\">");
            sb.AppendLine("<tr>");
            // Padding sides come from htmlLeft and htmlRight, so they mirror in right-to-left
            // cultures.
            sb.AppendLine(String.Format("<td style=\"width: 26px; height: 20px; padding-{0}: 0px; padding-{1}: 4px;\" align=\"center\">", lString.htmlLeft, lString.htmlRight));
            sb.AppendLine(String.Format("<img src=\" {0} \" alt=\"\" /></td>", GetIconScript()));
            sb.AppendLine("<td>");
            sb.AppendLine("<div style=\"padding-top:4px;text-overflow:clip;overflow:hidden;width:100%;height:14px;\">");
            // The grid evaluates text between "##" markers on the client for each data row.
            sb.AppendLine("## DataItem.GetMember('DisplayName').Value ## ");
            // The lrm or rlm mark around the parentheses keeps them in the right place in
            // mixed-direction text.
            sb.Append("(" + lString.lrmOrRlm + "## DataItem.GetMember('DisplayName').Value ##)" + lString.lrmOrRlm);
            sb.AppendLine("</div>");
            sb.AppendLine("</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("</table>");

            t_users.Text = sb.ToString();
            userGrid.ClientTemplates.Add(t_users);

            AddPagerTemplate();
        }

        /// <summary>
        /// PAGER_TEXT takes {0} as the 1-based page number, {1} as the page count and {2} as the
        /// record count.
        /// </summary>
        private void AddPagerTemplate()
        {
            ClientTemplate t_pager = new ClientTemplate();
            t_pager.ID = "PagerInfoTemplate";
            t_pager.Text = String.Format((String)GetGlobalResourceObject("Strings", "PAGER_TEXT"),
                "<b>## Parent.CurrentPageIndex + 1 ##</b>",
                "<b>## Parent.PageCount ##</b>",
                "## Parent.RecordCount ##");

            userGrid.ClientTemplates.Add(t_pager);
            userGrid.PagerInfoClientTemplateId = t_pager.ID;
        }

        /// <summary>
        /// For a user row that is enabled, the client-side result is
        /// "TrusteeIcon.aspx?TrusteeType=TRUSTEE_DOMAIN&amp;IsUser=true&amp;isDisabled=false".
        /// </summary>
        protected string GetIconScript()
        {
            return String.Format("{0}?TrusteeType={1}&IsUser={2}&isDisabled={3}",
                    IconPath,
                    "TRUSTEE_DOMAIN",
                    "## DataItem.GetMember('IsUser').Value ? 'true': 'false' ##",
                    "## DataItem.GetMember('IsDisabled').Value ? 'true': 'false' ##");
        }
      
        /// <summary>
        /// Expects exactly four parameters: search text, domain, include-users and include-groups.
        /// With any other count, nothing is rendered. The flags must be "true" or "false", because
        /// Convert.ToBoolean throws FormatException on other text.
        /// </summary>
        private void userGridCallback_Callback(object sender, CallBackEventArgs e)
        {
            string searchString = null;
            string searchDomain = null;
            string searchType = null;
            bool searchUsers = false;
            string searchTypeArg = null;
            bool searchGroups = false;

            if (e.Parameters.Length == 4)
            {
                searchString = e.Parameters[0];
                searchDomain = e.Parameters[1];
                searchType = e.Parameters[2];
                searchUsers = Convert.ToBoolean(searchType);
                searchTypeArg = e.Parameters[3];
                searchGroups = Convert.ToBoolean(searchTypeArg);

                FillUsers(searchString, searchDomain, searchUsers, searchGroups);
                
                // The grid's HTML is written to the callback output, so only the grid is replaced
                // on the client.
                userGrid.RenderControl(e.Output);
            }
        }

        private void FillUsers(string searchString, string domainString, bool searchUsers, bool searchGroups)
        {
            // With neither type selected, the grid keeps its previous data.
            if (!searchUsers && !searchGroups)
            {
                return;
            }
            DirectoryEntry root = new DirectoryEntry("LDAP://" + domainString);
            DirectorySearcher usersSearch = new DirectorySearcher(root);

            SearchMode _SearchMode = SearchMode.anywhere;
            // Escaping makes '*', '(', ')', '\' and NUL in the search text match literally inside
            // the filter.
            string filterValue = EscapeLdapFilterValue(searchString);
            if (searchUsers && searchGroups != false)
            {
                // For search text "ann" the terms become "(anr=*ann*)", "(cn=*ann*)" and so on,
                // and both users and groups are matched.
                usersSearch.Filter = String.Format("(&(|(objectCategory={0})(objectClass={1}))(|(anr={3}{2}{4})(cn={3}{2}{4})(displayName={3}{2}{4})(samaccountname={3}{2}{4})))", user, group, filterValue, _SearchMode == SearchMode.anywhere ? "*" : "", "*");
            }
            else if (searchUsers || searchGroups)
            {
                String param = searchUsers ? user : group;
                // With one type selected, only that objectCategory is matched.
                usersSearch.Filter = String.Format("(&(objectCategory={0})(|(anr={2}{1}{3})(cn={2}{1}{3})(displayName={2}{1}{3})(samaccountname={2}{1}{3})))", param, filterValue, _SearchMode == SearchMode.anywhere ? "*" : "", "*");
            }

            // Column names must match the keys in each result dictionary, because assigning a row
            // value by an unknown column name throws ArgumentException.
            DataTable usersTable = new DataTable();

            DataColumn t_usersTableColumn0 = new DataColumn("TrusteeSid", typeof(System.String));
            DataColumn t_usersTableColumn1 = new DataColumn("TrusteeType", typeof(System.String));
            DataColumn t_usersTableColumn2 = new DataColumn("AccountName", typeof(System.String));
            DataColumn t_usersTableColumn3 = new DataColumn("DisplayName", typeof(System.String));
            DataColumn t_usersTableColumn4 = new DataColumn("IsUser", typeof(System.Boolean));
            DataColumn t_usersTableColumn5 = new DataColumn("IsDisabled", typeof(System.Boolean));

            usersTable.Columns.Add(t_usersTableColumn0);
            usersTable.Columns.Add(t_usersTableColumn1);
            usersTable.Columns.Add(t_usersTableColumn2);
            usersTable.Columns.Add(t_usersTableColumn3);
            usersTable.Columns.Add(t_usersTableColumn4);
            usersTable.Columns.Add(t_usersTableColumn5);
            
            userGrid.AllowEditing = false;
            userGrid.AllowMultipleSelect = false;

            // The Active Directory service receives the unescaped search text.
            List<Dictionary<string, object>> activeDirectoryResults = Client.GetActiveDirectory().SearchByString(domainString, searchUsers, searchGroups, searchString);
            
            DataRow row;
            foreach (Dictionary<string, object> entry in activeDirectoryResults)
            {
                row = usersTable.NewRow();
                foreach (KeyValuePair<string, object> pair in entry)
                {
                    row[pair.Key] = pair.Value;
                }
                // Every row is marked as a domain trustee, whatever the result supplied.
                row["TrusteeType"] = "TRUSTEE_DOMAIN";
                usersTable.Rows.Add(row);
            }
            userGrid.DataSource = usersTable;
            userGrid.DataBind();

            // The first result is preselected only when at least one row came back.
            if (usersTable.Rows.Count > 0)
            {
                userGrid.Select(userGrid.Items[0]);
            }
        }
        /// <summary>
        /// Replaces LDAP filter special characters with backslash hex escapes, for example "a*(b)"
        /// becomes "a\2a\28b\29". Null returns null.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (value == null)
            {
                return null;
            }
            System.Text.StringBuilder sb = new System.Text.StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\5c"); break;
                    case '*': sb.Append("\\2a"); break;
                    case '(': sb.Append("\\28"); break;
                    case ')': sb.Append("\\29"); break;
                    case '\0': sb.Append("\\00"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Domain names shown in the search-domain drop-down.
        /// </summary>
        private List<string> DomainsDataSource()
        {
            return Client.GetActiveDirectory().GetDomainList();
        }
    }
}
