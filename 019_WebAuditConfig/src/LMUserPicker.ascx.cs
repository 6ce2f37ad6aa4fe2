/*
 * User control that searches directory accounts and shows the matches in a paged grid driven by
 * client callbacks. Page_Load binds the domain list once, and on every request it wires the
 * callback handler and builds the grid's client templates. Each callback carries four parameters.
 * userGridCallback_Callback parses them, FillUsers queries both directory services and binds their
 * combined rows, and the grid is rendered into the callback response. The templates read the
 * DisplayName, IsUser and IsDisabled columns that FillUsers creates, so those names must stay in
 * step.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using AuditRemoting;

namespace WebAuditConfig
{
    public class LMUserPicker : System.Web.UI.UserControl
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl LblSearch;
        protected System.Web.UI.WebControls.TextBox TextBoxSearch;
        protected System.Web.UI.WebControls.Button BttnSearch;
        protected System.Web.UI.WebControls.CheckBox cbIncludeUsers;
        protected System.Web.UI.WebControls.CheckBox cbIncludeGroups;
        protected System.Web.UI.HtmlControls.HtmlGenericControl LblSearchDomain;
        protected System.Web.UI.WebControls.DropDownList DDSearchDomain;
        protected ComponentArt.Web.UI.CallBack userGridCallback;
        protected ComponentArt.Web.UI.Grid userGrid;

        /// <summary>
        /// Base URL of the page that renders trustee icons; GetIconScript appends the row-specific
        /// query string to it.
        /// </summary>
        public   string   IconPath   
         {   
             get {return   m_iconPath;   }   
             set {m_iconPath   =   value; }   
         }   
        /// <summary>
        /// Reads and writes the grid's own page size, so the grid control must already exist when
        /// this is used.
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
        #region Private variables
        string m_iconPath = "TrusteeIcon.aspx";
        #endregion
        private enum SearchMode
        {
            anywhere = 0,
            startsWith = 1
        }
        private const string user = "user";
        private const string group = "group";
        private const string computer = "computer";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, callbacks included.
            lString.alignGrid(userGrid);
            if (!Page.IsPostBack)
            {
                // Bound only on the first request; after that the drop-down keeps its items
                // through view state.
                DDSearchDomain.DataSource = DomainsDataSource();
                DDSearchDomain.DataBind();
            }

            // Event handlers are not kept between requests, so this one is attached on every load,
            // including the callback request that needs it.
            userGridCallback.Callback += new ComponentArt.Web.UI.CallBack.CallbackEventHandler(userGridCallback_Callback);

            // Client handler names are built from the control's client id, so an id X needs script
            // functions named X_beforeCallback and X_callbackComplete on the page.
            userGridCallback.ClientEvents.BeforeCallback = new ComponentArt.Web.UI.ClientEvent(userGridCallback.ClientObjectId + "_" + ("beforeCallback"));
            userGridCallback.ClientEvents.CallbackComplete = new ComponentArt.Web.UI.ClientEvent(userGridCallback.ClientObjectId + "_" + ("callbackComplete"));


            // The ## ... ## segments in the template are evaluated by the grid in the browser for
            // each row; the padding sides come from lString.htmlLeft and lString.htmlRight.
            ComponentArt.Web.UI.ClientTemplate itemTemplate = new ComponentArt.Web.UI.ClientTemplate();
            itemTemplate.ID = "IconTemplate";
            StringBuilder itemTemplateBuilder = new StringBuilder();
            itemTemplateBuilder.AppendLine("<table cellspacing=\"0\" cellpadding=\"2\" border=\"0\">");
            itemTemplateBuilder.AppendLine("<tr>");
            itemTemplateBuilder.AppendLine(String.Format("<td style=\"width: 26px; height: 20px; padding-{0}: 0px; padding-{1}: 4px;\" align=\"center\">", lString.htmlLeft, lString.htmlRight));


            itemTemplateBuilder.AppendLine(String.Format("<img src=\" {0} \" alt=\"\" /></td>", GetIconScript()));
            itemTemplateBuilder.AppendLine("<td>");
            itemTemplateBuilder.AppendLine("<div style=\"padding-top:4px;text-overflow:clip;overflow:hidden;width:100%;height:14px;\">");
            itemTemplateBuilder.AppendLine("## DataItem.GetMember('DisplayName').Value ## ");
            itemTemplateBuilder.Append("(" + lString.lrmOrRlm + "## DataItem.GetMember('DisplayName').Value ##)" + lString.lrmOrRlm );
            itemTemplateBuilder.AppendLine("</div>");
            itemTemplateBuilder.AppendLine("</td>");
            itemTemplateBuilder.AppendLine("</tr>");
            itemTemplateBuilder.AppendLine("</table>");
            itemTemplate.Text = itemTemplateBuilder.ToString();
            userGrid.ClientTemplates.Add(itemTemplate);

            AddPagerTemplate();
        }

        void AddPagerTemplate()
        {
            ComponentArt.Web.UI.ClientTemplate pagerInfoTemplate = new ComponentArt.Web.UI.ClientTemplate();
            pagerInfoTemplate.ID = "PagerInfoTemplate";
            // PAGER_TEXT must contain placeholders {0}, {1} and {2}. They receive the current page
            // (the zero-based index plus 1, so the first page shows 1), the page count and the
            // record count.
            pagerInfoTemplate.Text = String.Format((string)GetGlobalResourceObject("Strings", "PAGER_TEXT"),
                "<b>## Parent.CurrentPageIndex + 1 ##</b>", "<b>## Parent.PageCount ##</b>", "## Parent.RecordCount ##");
            userGrid.ClientTemplates.Add(pagerInfoTemplate);
            userGrid.PagerInfoClientTemplateId = pagerInfoTemplate.ID;
        }

        /// <summary>
        /// The URL is completed in the browser; for a row with IsUser true and IsDisabled false it
        /// ends in ?TrusteeType=TRUSTEE_DOMAIN&amp;IsUser=true&amp;IsDisabled=false.
        /// </summary>
        protected string GetIconScript()
        {
            return IconPath + "?TrusteeType=TRUSTEE_DOMAIN" +
                "&IsUser=## DataItem.GetMember('IsUser').Value ? 'true': 'false' ##" +
                "&IsDisabled=## DataItem.GetMember('IsDisabled').Value ? 'true': 'false' ##";
        }

        private void userGridCallback_Callback(object sender, ComponentArt.Web.UI.CallBackEventArgs e)
        {
            string searchString = null;
            string dString = null;
            string searchMode = null;
            bool includeUsers = false;
            string iGroups = null;
            bool includeGroups = false;
            // With any other parameter count nothing is rendered, and the callback response stays
            // empty.
            if (e.Parameters.Length == 4)
            {
                searchString = e.Parameters[0];
                dString = e.Parameters[1];
                searchMode = e.Parameters[2];
                // The third parameter, held in searchMode, decides whether users are included.
                // Convert.ToBoolean accepts only true or false in any letter case and throws
                // FormatException otherwise, and nothing here catches it.
                includeUsers = Convert.ToBoolean(searchMode);
                iGroups = e.Parameters[3];
                includeGroups = Convert.ToBoolean(iGroups);

                FillUsers(searchString, dString, includeUsers, includeGroups);
                // Only the grid's markup is written into the callback output.
                userGrid.RenderControl(e.Output);
            }
        }

        private void FillUsers(string searchString, string domainString, bool searchUsers, bool searchGroups)
        {
            // If neither users nor groups are requested, no search runs and the grid is not
            // rebound.
            if (!searchUsers && !searchGroups)
            {
                return;
            }

            // The column names must match the keys returned by the searches. A key with no
            // matching column makes the DataRow indexer throw, and a missing key leaves DBNull in
            // that cell.
            DataTable dt = new DataTable();
            DataColumn dc1 = new DataColumn("TrusteeSid", typeof(string));
            DataColumn dc2 = new DataColumn("DisplayName", typeof(string));
            DataColumn dc3 = new DataColumn("IsUser", typeof(bool));
            DataColumn dc4 = new DataColumn("IsDisabled", typeof(bool));
            dt.Columns.Add(dc1);
            dt.Columns.Add(dc2);
            dt.Columns.Add(dc3);
            dt.Columns.Add(dc4);


            IActiveDirectory activeDir = Client.GetActiveDirectory();
            // A null result from either search counts as no matches, so the concatenation below
            // never receives null.
            List<Dictionary<string, object>> active = (List<Dictionary<string, object>>)activeDir.SearchByString(domainString, searchUsers, searchGroups, searchString) ?? new List<Dictionary<string, object>>(); ;

            IObnevioDirectory lfDir = Client.GetObnevioDirectory();
            List<Dictionary<string, object>> obnevio = (List<Dictionary<string, object>>)lfDir.SearchByString(domainString, searchUsers, searchGroups, searchString) ?? new List<Dictionary<string, object>>(); ;

            // Rows from the first search come before rows from the second, and an account returned
            // by both appears twice.
            foreach (var row in active.Concat(obnevio))
            {
                DataRow newRow = dt.NewRow();
                foreach (var kv in row)
                {
                    newRow[kv.Key] = kv.Value;
                }
                dt.Rows.Add(newRow);
            }

            userGrid.AllowEditing = false;
            userGrid.AllowMultipleSelect = false;
            userGrid.DataSource = dt;
            userGrid.DataBind();
            // The first row is preselected; an empty result leaves nothing selected.
            if (dt.Rows.Count > 0)
            {
                userGrid.Select(userGrid.Items[0]);
            }
        }

        private List<String> DomainsDataSource()
        {
            return Client.GetActiveDirectory().GetDomainList();
        }

    }
}
