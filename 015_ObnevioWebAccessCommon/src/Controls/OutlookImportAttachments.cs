/*
 * Builds a server control that lists message attachments in a table, with two checkboxes per
 * attachment, two option checkboxes and a dropdown of link types. On load it creates the child
 * controls and sets their defaults from the user's stored message-import option flags and the
 * repository's link types. It then sets localized text and rebuilds its child collection in a
 * fixed order. RepositoryName and AttachmentList must be set before OnLoad runs, because both are
 * read during it. The last child is an inline script that builds a client-side AttachmentSelCtrl
 * from the client IDs of the table, the two option checkboxes and the dropdown. When
 * AutoLoadJavascript is on, a script tag placed ahead of everything else loads that client code
 * from JavascriptSource.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using LFSO91Lib;
using System.Text;
using System.ComponentModel;
using Obnevio.WebAccess.Common.Util;
using System.IO;
using Obnevio.WebAccess.Common;
using System.Web.UI.WebControls.WebParts;

namespace Obnevio.WebAccess.Common.Controls
{
    [ToolboxData("<{0}:OutlookImportAttachments runat=server></{0}:OutlookImportDistributionList>")]
    [DefaultProperty("Text")]
    public class OutlookImportAttachments : WebControl, INamingContainer
    {
        #region private members
        /// <summary>
        /// Gets a script tag only when AutoLoadJavascript is true; otherwise no text is assigned
        /// and it adds nothing to the output.
        /// </summary>
        protected LiteralControl m_scriptLoader;
        /// <summary>
        /// Holds the inline constructor script from InitializeJSLoad; it is added last, so the
        /// elements it refers to by id come before it in the markup.
        /// </summary>
        private LiteralControl m_initJS;
        private Label m_lblSelectAttachments;
        /// <summary>
        /// Div with class OutlookAttDiv that wraps m_tableOuter; row 0 of the table is always the
        /// header.
        /// </summary>
        private HtmlGenericControl m_tableContainer;
        private Table m_tableOuter;

        private CheckBox m_cbApplySettings;
        private CheckBox m_cbLinkAttachments;
        private Label m_lblLinkFromMsg;
        private DropDownList m_ddLinkType;

        private string m_repositoryName;
        /// <summary>
        /// One table row is built per entry, in array order; a null array leaves the table with
        /// only its header row.
        /// </summary>
        private string[] m_attachmentList;

        /// <summary>
        /// Resolves RepositoryName through the session's connection manager; called once for the
        /// user settings and once for the link types in initializeControls.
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
        public string[] AttachmentList
        {
            get { return m_attachmentList; }
            set { m_attachmentList = value; }
        }
        [Bindable(true),
        Category("Data"),
        DefaultValue(true),
        Localizable(true)]
        public bool AutoLoadJavascript
        {
            get
            {
                // A missing view-state entry counts as true, so the script tag is emitted unless
                // it is explicitly turned off.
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
                // Falls back to "js-src", which gives a script URL of
                // "js-src/comp/outlookimportattachments.js".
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

            // allocateControls must run first, since every later step dereferences the fields it
            // creates.
            allocateControls();
            initializeControls();
            setLocalizedStrings();
            addToControlsContainer();

            if (this.AutoLoadJavascript)
            {
                StringBuilder sb = new StringBuilder();

                sb.AppendFormat("<script type='text/javascript' src='{0}/comp/outlookimportattachments{1}'></script>", JavascriptSource, extension);

                m_scriptLoader.Text = sb.ToString();
            }

            // Runs after addToControlsContainer, because the children have no IDs of their own and
            // get generated ones only once they sit in this naming container; their ClientIDs feed
            // the constructor arguments.
            InitializeJSLoad();
        }

        private void InitializeJSLoad()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("<script>");

            // Yields for example "window.X = new
            // AttachmentSelCtrl('a','b','c','d');window.X.initialize();", where the global is
            // named after this control's ClientID so that several instances on one page get
            // separate objects.
            sb.Append(string.Format("window.{1} = new AttachmentSelCtrl({0});",
                GetConstructorArgs(),
                this.ClientID));

            sb.Append(string.Format("window.{0}.initialize();", this.ClientID));

            sb.Append("</script>");

            m_initJS.Text = sb.ToString();
        }

        /// <summary>
        /// Comma deliniated args used in constructor of client side object
        /// </summary>
        private string GetConstructorArgs()
        {
            // Argument order must match the client constructor: table, apply-settings checkbox,
            // link-attachments checkbox, link-type dropdown.
            string[] args = new[] {
                "'" + m_tableOuter.ClientID             + "'",
                "'" + m_cbApplySettings.ClientID        + "'",
                "'" + m_cbLinkAttachments.ClientID      + "'",
                "'" + m_ddLinkType.ClientID             + "'"
                        
            };

            return string.Join(",", args);
        }

        private void addToControlsContainer()
        {
            // The order of additions below is the render order, because RenderContents walks
            // Controls in sequence.
            this.Controls.Clear();

            this.Controls.Add(m_scriptLoader);
            this.Controls.Add(m_lblSelectAttachments);
            this.Controls.Add(new LiteralControl("<br />"));

            this.Controls.Add(m_tableContainer);
            this.Controls.Add(new LiteralControl("<br />"));

            this.Controls.Add(m_cbApplySettings);
            this.Controls.Add(new LiteralControl("<br />"));

            this.Controls.Add(m_cbLinkAttachments);
            this.Controls.Add(new LiteralControl("<br />"));

            this.Controls.Add(m_lblLinkFromMsg);
            this.Controls.Add(m_ddLinkType);

            this.Controls.Add(m_initJS);
        }

        private void LoadSettings()
        {
        }

        private void setLocalizedStrings()
        {
            m_lblSelectAttachments.Text = Obnevio.WebAccess.Resources.StringTable.GetString("SELECT_ATTACHMENTS_PROMPT");
            m_cbApplySettings.Text = Obnevio.WebAccess.Resources.StringTable.GetString("APPLY_SETTINGS_TEXT");
            m_cbLinkAttachments.Text = Obnevio.WebAccess.Resources.StringTable.GetString("LINK_MSG_TO_ATTACHMENTS_TEXT");
            m_lblLinkFromMsg.Text = Obnevio.WebAccess.Resources.StringTable.GetString("LINK_FROM_MSG_LBL");
        }
        #endregion

        private void allocateControls()
        {
            m_scriptLoader = new LiteralControl();

            m_lblSelectAttachments = new Label();

            m_tableOuter = new Table();
            m_tableContainer = new HtmlGenericControl("div");

            m_cbApplySettings = new CheckBox();
            m_cbLinkAttachments = new CheckBox();

            m_lblLinkFromMsg = new Label();
            m_ddLinkType = new DropDownList();

            m_initJS = new LiteralControl();
        }

        private void initializeControls()
        {
            m_lblSelectAttachments.Style[HtmlTextWriterStyle.FontWeight] = "bold";

            m_ddLinkType.Width = 150;
            m_ddLinkType.Style[HtmlTextWriterStyle.Position] = "relative";
            m_ddLinkType.Style[HtmlTextWriterStyle.Left] = "10px";

            //Initialize CheckBoxes
            int msgImpOptionsFlags = 0;
            // A missing or non-numeric "[SETTINGS]MsgImp_OptionFlags" value leaves the flags at 0,
            // so every default box starts unchecked.
            WebAccessSession wSession = WebAccessSession.GetSessionObject();
            Common.UserSettings.UserSettings userSettings = wSession.ConnectionManager.GetUserSettings((LFSO91Lib.LFDatabase)GetDB());
            int.TryParse(userSettings["[SETTINGS]MsgImp_OptionFlags"], out msgImpOptionsFlags);
            // Bit 256 checks apply-settings; for flags 272 (256+16), this box and every
            // leave-in-message box start checked, and the extract boxes do not.
            m_cbApplySettings.Checked = ((msgImpOptionsFlags & 256) == 256);

            // Reads m_attachmentList, so the attachment rows depend on AttachmentList being set
            // before OnLoad.
            initializeTable(msgImpOptionsFlags);

            ILFDatabase currDb = GetDB();
            ILFCollection linkTypesColl = currDb.GetAllLinkTypes();
            // Each link type adds two items, the source name with value "ID,s" and the target name
            // with "ID,t"; ID 7 gives "7,s" and "7,t".
            foreach (ILFLinkType linkType in linkTypesColl)
            {
                m_ddLinkType.Items.Add(new ListItem(linkType.SourceName, linkType.ID + ",s"));
                m_ddLinkType.Items.Add(new ListItem(linkType.TargetName, linkType.ID + ",t"));
            }

            m_tableContainer.Controls.Add(m_tableOuter);
            m_tableContainer.Attributes["class"] = "OutlookAttDiv";
        }

        private void initializeTable(int msgImpOptionsFlags)
        {
            m_tableOuter.CssClass = "OutlookAttTable";

            TableRow headerRow = GetTableHeader();
            m_tableOuter.Rows.Add(headerRow);

            // Bits 16 and 32 set the initial state of the leave-in-message and separate-document
            // boxes for every row alike.
            bool defLeaveInMessage = (msgImpOptionsFlags & 16) == 16;
            bool defExtract = (msgImpOptionsFlags & 32) == 32;

            if (m_attachmentList != null)
            {
                foreach (string attachment in m_attachmentList)
                {
                    TableRow newRow = addEntryRow(attachment, defLeaveInMessage, defExtract);
                    m_tableOuter.Rows.Add(newRow);
                }
            }
        }

        /// <summary>
        /// Maps an extension to an icon URL; for ".pdf" it checks
        /// "~/Assets/images/icons/edocs/pdf.gif" on disk and returns
        /// "../Assets/images/icons/edocs/pdf.gif", or the noimage path if that file is absent.
        /// </summary>
        private string GetIconPathByExt(string extension)
        {
            string basePath = "Assets/images/icons/";
            string imagePath = "edocs/noimage.gif";

            if (string.IsNullOrEmpty(extension))
            {
                // This early return has no "../" prefix, unlike the path returned at the end.
                return (basePath + imagePath);
            }

            // Strips every leading dot, so "..txt" and ".txt" both become "txt".
            extension = extension.TrimStart(".".ToCharArray());
            imagePath = string.Format("edocs/{0}.gif", extension);

            //If that image does not exist then show default picture.
            if (this.Page.Server != null)
            {
                string imageLocation = this.Page.Server.MapPath("~/" + basePath + imagePath);

                if (!File.Exists(imageLocation))
                {
                    imagePath = "edocs/noimage.gif";
                }
            }

            return "../" + basePath + imagePath;
        }

        private TableRow addEntryRow(string attachmentName, bool defLeaveInMessage, bool defExtract)
        {
            TableRow newRow = new TableRow();
            newRow.Cells.Add(new TableCell());
            newRow.Cells.Add(new TableCell());
            newRow.Cells.Add(new TableCell());

            // Rows.Count - 1 is read before the row is added, with the header already in place, so
            // the first attachment gets id 0 and the second id 1; both boxes in a row share that
            // id and differ only by class.
            string cbLeaveInMessage = string.Format("<input type=\"checkbox\" class=\"LeaveInMessage\" id=\"{0}\" {1} ></input>",
                m_tableOuter.Rows.Count - 1,
                (defLeaveInMessage ? "checked=\"checked\"" : ""));

            // The icon path is attribute-encoded and the attachment name HTML-encoded, because
            // both go into raw markup.
            newRow.Cells[0].Controls.Add(new LiteralControl(string.Format("<span><img src=\"{0}\" style=\"margin-right:3px;\" />{1}</span>", HttpUtility.HtmlAttributeEncode(GetIconPathByExt(Path.GetExtension(attachmentName))), HttpUtility.HtmlEncode(attachmentName))));
            newRow.Cells[1].Controls.Add(new LiteralControl(cbLeaveInMessage));
            newRow.Cells[1].Attributes["align"] = "center";

            string cbExtract = string.Format("<input type=\"checkbox\" class=\"SeparateAttach\" id=\"{0}\" {1}></input>",
                m_tableOuter.Rows.Count - 1,
                (defExtract ? "checked=\"checked\"" : ""));

            newRow.Cells[2].Controls.Add(new LiteralControl(cbExtract));
            newRow.Cells[2].Attributes["align"] = "center";
            // Header and entry rows share a fixed height of 20.
            newRow.Attributes["height"] = "20";

            return newRow;
        }

        /// <summary>
        /// Builds the three-column header (files, leave in message, separate document) with column
        /// CSS classes that match the entry cells' positions.
        /// </summary>
        private static TableRow GetTableHeader()
        {
            TableRow headerRow = new TableRow();
            headerRow.Cells.Add(new TableCell());
            headerRow.Cells.Add(new TableCell());
            headerRow.Cells.Add(new TableCell());

            const string styleFormat = @"<span style=""font-weight:bold"">{0}</span>";

            headerRow.Cells[0].Controls.Add(new LiteralControl(string.Format(styleFormat, Obnevio.WebAccess.Resources.StringTable.GetString("FILES"))));
            headerRow.Cells[0].CssClass = "Column0";
            headerRow.Cells[1].Controls.Add(new LiteralControl(string.Format(styleFormat, Obnevio.WebAccess.Resources.StringTable.GetString("LEAVE_IN_MESSAGE"))));
            headerRow.Cells[1].Attributes["align"] = "center";
            headerRow.Cells[1].CssClass = "Column1";
            headerRow.Cells[2].Controls.Add(new LiteralControl(string.Format(styleFormat, Obnevio.WebAccess.Resources.StringTable.GetString("SEPARATE_DOCUMENT"))));
            headerRow.Cells[2].CssClass = "Column2";
            headerRow.Cells[2].Attributes["align"] = "center";
            headerRow.Style["background-color"] = "#E8E1CF";
            headerRow.Style["overflow"] = "hidden";
            headerRow.Attributes["height"] = "20";

            return headerRow;
        }

        /// <summary>
        /// Writes only the child controls in collection order, inside the tag that WebControl
        /// renders around its contents.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter output)
        {
            foreach (System.Web.UI.Control ctrl in this.Controls)
                ctrl.RenderControl(output);
        }

    }
}
