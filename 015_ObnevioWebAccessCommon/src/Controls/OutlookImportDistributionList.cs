/*
 * Builds a server control offering to file a distribution list and link the message to it, laid
 * out in two HTML tables. OnLoad creates the controls and fills the link-type dropdown from the
 * repository. It then sets localized text, places each control into its table cell, emits an
 * optional script-loader tag and an inline script that builds a client-side DistributionListCtrl,
 * and finally applies the user's stored option flags. RepositoryName must be set before OnLoad,
 * because both the dropdown contents and the settings lookup resolve the repository by that name.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LFSO91Lib;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Common.Controls
{
    [ToolboxData("<{0}:OutlookImportDistributionList runat=server></{0}:OutlookImportDistributionList>")]
    [DefaultProperty("Text")]
    public class OutlookImportDistributionList : WebControl, INamingContainer
    {

        #region private members
        /// <summary>
        /// Gets a script tag only when AutoLoadJavascript is true; its text is otherwise left
        /// unset.
        /// </summary>
        protected LiteralControl m_scriptLoader;

        private CheckBox m_cbFileDistributionList;
        private CheckBox m_cbLinkMessageToList;

        private Label m_cbFileDistributionList_label;
        private Label m_cbLinkMessageToList_label;

        private DropDownList m_ddLinkType;
        /// <summary>
        /// Has no text set on the server; its client ID is the fourth argument handed to the client
        /// object.
        /// </summary>
        private Label m_linkTypeReverse;
        private Label m_lblDropDownSelect;
        private Label m_lblLinkTypeReverse;

        private LiteralControl m_initJS;

        /// <summary>
        /// m_table holds the two checkbox rows and m_table2 the dropdown and reverse-link rows.
        /// </summary>
        private HtmlTable m_table;
        private HtmlTable m_table2;

        /// <summary>
        /// Cells are kept as fields so that addToControlsContainer can fill the cells
        /// allocateControls created and placed in rows.
        /// </summary>
        private HtmlTableCell m_lblLinkTypeReverse_cell;
        private HtmlTableCell m_linkTypeReverse_cell;
        private HtmlTableCell m_ddLinkType_cell;
        private HtmlTableCell m_lblDropDownSelect_cell;
        private HtmlTableCell m_cbFileDistributionList_cell;
        private HtmlTableCell m_cbFileDistributionList_label_cell;
        private HtmlTableCell m_cbLinkMessageToList_cell;
        private HtmlTableCell m_cbLinkMessageToList_label_cell;

        private string m_repositoryName;

        /// <summary>
        /// Looks up the repository named by RepositoryName through the session's connection
        /// manager; used for the link types and the user settings.
        /// </summary>
        private ILFDatabase GetDB()
        {
            ConnectionManager connectionManager = ConnectionManager.GetConnectionManager(this.Page.Session);
            ILFDatabase db = (LFDatabase)connectionManager.GetRepositoryByName(this.RepositoryName);
            return db;
        }
        #endregion

        #region public members
        public string RepositoryName
        {
            get { return m_repositoryName; }
            set { m_repositoryName = value; }
        }
        [Bindable(true),
        Category("Data"),
        DefaultValue(true),
        Localizable(true)]
        public bool AutoLoadJavascript
        {
            get
            {
                // A missing view-state entry counts as true.
                if (this.ViewState["SelfLoadJavascript"] == null)
                    return true;
                return (bool)this.ViewState["SelfLoadJavascript"];
            }
            set { this.ViewState["SelfLoadJavascript"] = value; }
        }

        [Bindable(true),
        Category("Data"),
        DefaultValue("js-src"),
        Localizable(true)]
        public string JavascriptSource
        {
            get
            {
                string s = (string)this.ViewState["JavascriptSource"];
                // Falls back to "js-src", which gives "js-src/comp/outlookimportDistList.js".
                return ((s == null) ? "js-src" : s);
            }

            set
            {
                this.ViewState["JavascriptSource"] = value;
            }
        }
        #endregion

        #region overridden methods
        protected override void OnLoad(EventArgs e)
        {
            const string extension = ".js";

            base.OnLoad(e);

            // allocateControls must come first, since it creates both the controls and the table
            // cells the later steps fill.
            allocateControls();
            setLocalizedStrings();
            addToControlsContainer();

            if (this.AutoLoadJavascript)
            {
                StringBuilder sb = new StringBuilder();

                sb.AppendFormat("<script type='text/javascript' src='{0}/comp/outlookimportDistList{1}'></script>", JavascriptSource, extension);

                m_scriptLoader.Text = sb.ToString();
            }

            // Built after addToControlsContainer, so the ClientIDs read by GetConstructorArgs are
            // generated inside this naming container.
            StringBuilder sbConstructorCall = new StringBuilder();

            sbConstructorCall.Append("<script>");

            // The client object is stored on a global named after this control's ClientID, then
            // initialized right away.
            sbConstructorCall.Append(string.Format("window.{1} = new DistributionListCtrl({0});",
                GetConstructorArgs(),
                this.ClientID));

            sbConstructorCall.Append(string.Format("window.{0}.initialize();", this.ClientID));

            sbConstructorCall.Append("</script>");

            m_initJS.Text = sbConstructorCall.ToString();

            // Runs last, after all the controls exist; it only changes the checked state of the
            // file-list checkbox.
            LoadSettings();
        }

        /// <summary>
        /// Comma deliniated args used in constructor of client side object
        /// </summary>
        private string GetConstructorArgs()
        {
            // Order must match the client constructor: file-list checkbox, link-message checkbox,
            // link-type dropdown, reverse label.
            string[] args = new[] {
                        "'" + m_cbFileDistributionList.ClientID             + "'",
                        "'" + m_cbLinkMessageToList.ClientID                + "'",
                        "'" + m_ddLinkType.ClientID                         + "'",
                        "'" + m_linkTypeReverse.ClientID                    + "'" 

            };

            return string.Join(",", args);
        }

        private void addToControlsContainer()
        {
            // The tables are added before their cells are filled, which still works because the
            // cells were placed inside the tables in allocateControls.
            this.Controls.Clear();

            this.Controls.Add(m_scriptLoader);
            this.Controls.Add(m_table);
            this.Controls.Add(m_table2);

            m_cbFileDistributionList_cell.Controls.Add(m_cbFileDistributionList);
            m_cbFileDistributionList_label_cell.Controls.Add(m_cbFileDistributionList_label);

            m_cbLinkMessageToList_cell.Controls.Add(m_cbLinkMessageToList);
            m_cbLinkMessageToList_label_cell.Controls.Add(m_cbLinkMessageToList_label);

            m_lblDropDownSelect_cell.Controls.Add(m_lblDropDownSelect);
            m_ddLinkType_cell.Controls.Add(m_ddLinkType);

            m_lblLinkTypeReverse_cell.Controls.Add(m_lblLinkTypeReverse);
            m_linkTypeReverse_cell.Controls.Add(m_linkTypeReverse);

            // The inline script goes last, after every element it looks up.
            this.Controls.Add(m_initJS);
        }

        private void LoadSettings()
        {
            //Initialize CheckBoxes
            int msgImpOptionsFlags = 0;

            WebAccessSession wSession = WebAccessSession.GetSessionObject();
            Common.UserSettings.UserSettings userSettings = wSession.ConnectionManager.GetUserSettings((LFSO91Lib.LFDatabase)GetDB());

            // A missing or non-numeric setting leaves the flags at 0.
            int.TryParse(userSettings["[SETTINGS]MsgImp_OptionFlags"], out msgImpOptionsFlags);

            // Bit 512 checks file-distribution-list; for flags 768 (512+256) it starts checked,
            // while the link-message box keeps the false set in allocateControls.
            m_cbFileDistributionList.Checked = ((msgImpOptionsFlags & 512) == 512);

        }

        private void setLocalizedStrings()
        {
            m_cbFileDistributionList_label.Text = Obnevio.WebAccess.Resources.StringTable.GetString("FILE_DISTRIBUTION_LIST");
            m_cbLinkMessageToList_label.Text = Obnevio.WebAccess.Resources.StringTable.GetString("MESSAGE_SHOULD_LINK_TO_LIST");
            m_lblDropDownSelect.Text = Obnevio.WebAccess.Resources.StringTable.GetString("LINK_MESSAGE_TO_LIST_PROMPT");
            m_lblLinkTypeReverse.Text = Obnevio.WebAccess.Resources.StringTable.GetString("LINK_FROM_LIST_PROMPT");
        }
        #endregion
        private void allocateControls()
        {
            // An "rtl" direction string puts the cell padding on the right; any other value puts
            // it on the left.
            string dir = Obnevio.WebAccess.Resources.StringTable.GetString("_DIRECTION") == "rtl" ? "right" : "left";
            m_scriptLoader = new LiteralControl();

            m_cbFileDistributionList = new CheckBox();
            m_cbFileDistributionList.Checked = false;

            m_cbLinkMessageToList = new CheckBox();
            m_cbLinkMessageToList.Checked = false;
            m_cbLinkMessageToList.Style[HtmlTextWriterStyle.Position] = "relative";

            m_ddLinkType = new DropDownList();
            m_ddLinkType.Width = 150;
            m_ddLinkType.Style[HtmlTextWriterStyle.Position] = "relative";

            ILFDatabase currDb = GetDB();
            ILFCollection linkTypesColl = currDb.GetAllLinkTypes();
            // Each link type adds two entries, the source name valued "ID,s" and the target name
            // valued "ID,t".
            foreach (ILFLinkType linkType in linkTypesColl)
            {
                m_ddLinkType.Items.Add(new ListItem(linkType.SourceName, linkType.ID + ",s"));
                m_ddLinkType.Items.Add(new ListItem(linkType.TargetName, linkType.ID + ",t"));
            }

            m_linkTypeReverse = new Label();
            m_linkTypeReverse.Style[HtmlTextWriterStyle.Position] = "relative";

            m_lblDropDownSelect = new Label();
            m_lblLinkTypeReverse = new Label();
            m_cbFileDistributionList_label = new Label();
            m_cbLinkMessageToList_label = new Label();

            m_table = new HtmlTable();
            m_table2 = new HtmlTable();

            HtmlTableRow tr;

            // In m_table each row is a control cell followed by its label cell; the m_table2 rows
            // below put the label first.
            tr = new HtmlTableRow();
            m_cbFileDistributionList_cell = new HtmlTableCell();
            m_cbFileDistributionList_label_cell = new HtmlTableCell();
            tr.Controls.Add(m_cbFileDistributionList_cell);
            tr.Controls.Add(m_cbFileDistributionList_label_cell);
            // The padding is written as an HTML attribute named "padding-left" or "padding-right"
            // with value "10px;" on the label or control cell.
            m_cbFileDistributionList_label_cell.Attributes["padding-" + dir] = "10px;";
            m_table.Controls.Add(tr);

            tr = new HtmlTableRow();
            m_cbLinkMessageToList_cell = new HtmlTableCell();
            m_cbLinkMessageToList_label_cell = new HtmlTableCell();
            tr.Controls.Add(m_cbLinkMessageToList_cell);
            tr.Controls.Add(m_cbLinkMessageToList_label_cell);
            m_cbLinkMessageToList_label_cell.Attributes["padding-" + dir] = "10px;";
            m_table.Controls.Add(tr);

            tr = new HtmlTableRow();
            m_lblDropDownSelect_cell = new HtmlTableCell();
            m_ddLinkType_cell = new HtmlTableCell();
            tr.Controls.Add(m_lblDropDownSelect_cell);
            tr.Controls.Add(m_ddLinkType_cell);
            m_ddLinkType_cell.Attributes["padding-" + dir] = "10px;";
            m_table2.Controls.Add(tr);

            tr = new HtmlTableRow();
            m_lblLinkTypeReverse_cell = new HtmlTableCell();
            m_linkTypeReverse_cell = new HtmlTableCell();
            tr.Controls.Add(m_lblLinkTypeReverse_cell);
            tr.Controls.Add(m_linkTypeReverse_cell);
            m_linkTypeReverse_cell.Attributes["padding-" + dir] = "10px;";
            m_table2.Controls.Add(tr);
            
            m_initJS = new LiteralControl();
        }

        /// <summary>
        /// Renders only the child controls, in the order addToControlsContainer added them.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter output)
        {
            foreach (System.Web.UI.Control ctrl in this.Controls)
                ctrl.RenderControl(output);
        }
    }
}
