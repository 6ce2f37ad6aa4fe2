/*
 * Renders a server control that hosts a client-side access-rights grid for one repository entry.
 * The constructor builds a fixed layout of a grid panel and four buttons; OnLoad fills a literal
 * with script tags for the dojo and access-rights libraries and registers two startup scripts, one
 * that builds and initializes an LF.ACEGrid in the panel and one that defines maps of right
 * descriptions and grid rows read from the repository's server. RenderContents copies size and
 * disabled state onto the children just before they are written. Settings live in ViewState, so
 * they survive postbacks.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LFSO91Lib;
using Obnevio.WebAccess;
using Obnevio.WebAccess.Resources;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.Controls
{
    [ToolboxData("<{0}:AccessControlEntryControl runat=server></{0}:AccessControlEntryControl>")]
    [DefaultProperty("Text")]
    public class AccessControlEntryControl : WebControl, INamingContainer
    {
        #region UI Components (CHILD CONTROLS)

        /// <summary>
        /// The buttons and panel are created in the constructor and kept for the ID properties and
        /// RenderContents; their client IDs are prefixed with this control's ID because the control
        /// is an INamingContainer.
        /// </summary>
        protected Button m_bttnAllowAll;
        protected Button m_bttnDenyAll;
        protected Button m_bttnClearAll;
        protected Button m_bttnApply;
        protected Panel m_containerDiv;
        /// <summary>
        /// Holds the script tags written in OnLoad; it is added after the layout table, so the tags
        /// render after the grid markup.
        /// </summary>
        protected LiteralControl m_scriptLoader;

        #endregion

        #region Properties

        /// <summary>
        /// Determine whether the control should have all of its UI components disabled
        /// When true, the components will have disabled=true on the client side tag
        /// </summary>
        [Category("Appearance"),
            DefaultValue(true),
            Localizable(true),
            Bindable(true)]
        public bool SetDisabled
        {
            get
            {
                // When ViewState holds no value the control is treated as enabled.
                if (ViewState["SetDisabled"] == null)
                    return false;
                else
                    return (bool)ViewState["SetDisabled"];
            }
            set
            {
                ViewState["SetDisabled"] = value;
            }
        }

        [Category("Appearance"),
        Bindable(true),
        Localizable(true),
        DefaultValue("")]
        public string RepositoryName
        {
            get
            {
                // A null ViewState entry reads as empty; the value is embedded in the client
                // initializer as a single-quoted string.
                string val = (string)ViewState["RepositoryName"];
                if (val == null)
                    return String.Empty;
                else
                    return val;
            }
            set
            {
                ViewState["RepositoryName"] = value;
            }
        }

        /// <summary>
        /// The entry ID which ACL information will be represented in the UI
        /// </summary>
        [Category("Appearance"),
            DefaultValue(""),
            Localizable(true),
            Bindable(true)]
        public string EntryID
        {
            get
            {
                string val = (string)ViewState["EntryID"];
                if (val == null)
                    return String.Empty;
                else
                    return val;
            }
            set
            {
                ViewState["EntryID"] = value;
            }
        }


        /// <summary>
        /// Determines whether or not the control should automatically load javascript files using script tags.
        /// If this value is false, then it is up to the user to load the javascript libraries before making use of the control.
        /// </summary>
        [Category("Data"),
        Bindable(true),
        Localizable(true),
        DefaultValue(true)]
        public bool AutoLoadJavascript
        {
            get
            {
                // Stored under the ViewState key "SelfLoadJavascript", not the property name; an
                // unset value means the script tags are written.
                if (ViewState["SelfLoadJavascript"] == null)
                    return true;
                else
                    return (bool)ViewState["SelfLoadJavascript"];
            }
            set
            {
                ViewState["SelfLoadJavascript"] = value;
            }
        }

        [Category("Data"),
        Bindable(true),
        Localizable(true),
        DefaultValue("js-src/")]
        public string JavascriptSource
        {
            get
            {
                // Used as a plain prefix, so it should end with a slash: the default gives
                // "js-src/dojo/dojo.js" and "js-src/comp/accessrights.js".
                string val = (string)ViewState["JavascriptSource"];
                if (val == null)
                    return "js-src/";
                else
                    return val;
            }
            set
            {
                ViewState["JavascriptSource"] = value;
            }
        }

        [Category("Behavior"),
        Bindable(true),
        Localizable(true),
        DefaultValue("")]
        public string ClientOnInitialize
        {
            get
            {
                // Raw JavaScript placed inside the generated initialize function after the grid's
                // initialize call, so it can use waWindow.<ClientID>.
                string val = (string)ViewState["ClientOnInitialize"];
                if (val == null)
                    return "";
                else
                    return val;
            }
            set
            {
                ViewState["ClientOnInitialize"] = value;
            }
        }

        /// <summary>
        /// Client IDs of the buttons, for page script that wires their clicks; each is the server
        /// ID such as "BttnAllow" prefixed with this control's ID.
        /// </summary>
        public string AllowAllID
        {
            get
            {
                return m_bttnAllowAll.ClientID;
            }
        }

        public string DenyAllID
        {
            get
            {
                return m_bttnDenyAll.ClientID;
            }
        }

        public string ClearAllID
        {
            get
            {
                return m_bttnClearAll.ClientID;
            }
        }

        public string ApplyID
        {
            get
            {
                return m_bttnApply.ClientID;
            }
        }

        #endregion

        public AccessControlEntryControl()
            : base()
        {
            // Build the main UI components

            // Build base table layout
            Table startTable = new Table();
            TableRow startRow = new TableRow();
            startTable.Rows.Add(startRow);
            TableCell gridContainer = new TableCell();
            // Fixed widths of 332 pixels for the grid cell and 100 for the buttons column; the
            // panel's own size comes from this control's Height and Width in RenderContents.
            gridContainer.Width = Unit.Pixel(332);
            startRow.Cells.Add(gridContainer);
            TableCell buttonsContainer = new TableCell();
            buttonsContainer.VerticalAlign = VerticalAlign.Top;
            buttonsContainer.Width = Unit.Pixel(100);
            startRow.Cells.Add(buttonsContainer);
            this.Controls.Add(startTable);

            // Create the container for the grid, populate cell with this
            m_containerDiv = new Panel();
            // The panel's client ID is what the initializer hands to dojo.byId as the element the
            // grid is built in.
            m_containerDiv.ID = "container";
            m_containerDiv.CssClass = "AccessRightsGridClass";
            gridContainer.Controls.Add(m_containerDiv);

            // Create the buttons, populate buttons cell with these
            m_bttnAllowAll = new Button();
            m_bttnAllowAll.ID = "BttnAllow";
            m_bttnAllowAll.Text = StringTable.GetString("ALLOW_ALL");
            m_bttnAllowAll.CssClass = "AccessRightsBttnClass";
            buttonsContainer.Controls.Add(m_bttnAllowAll);
            // This runs in the constructor, before ViewState can hold a SetDisabled value, so the
            // buttons start out enabled here; RenderContents applies SetDisabled.
            m_bttnAllowAll.Enabled = !SetDisabled;

            m_bttnDenyAll = new Button();
            m_bttnDenyAll.ID = "BttnDenyAll";
            m_bttnDenyAll.Text = StringTable.GetString("DENY_ALL");
            m_bttnDenyAll.CssClass = "AccessRightsBttnClass";
            buttonsContainer.Controls.Add(m_bttnDenyAll);
            m_bttnDenyAll.Enabled = !SetDisabled;

            m_bttnClearAll = new Button();
            m_bttnClearAll.ID = "BttnClearAll";
            m_bttnClearAll.Text = StringTable.GetString("CLEAR_ALL");
            m_bttnClearAll.CssClass = "AccessRightsBttnClass";
            buttonsContainer.Controls.Add(m_bttnClearAll);
            m_bttnClearAll.Enabled = !SetDisabled;

            m_bttnApply = new Button();
            m_bttnApply.ID = "BttnApply";
            m_bttnApply.Text = StringTable.GetString("APPLY");
            m_bttnApply.CssClass = "AccessRightsBttnClass";
            // The Apply button is rendered but hidden with display:none and, unlike the other
            // three, is not switched by SetDisabled.
            m_bttnApply.Style[HtmlTextWriterStyle.Display] = "none";
            buttonsContainer.Controls.Add(m_bttnApply);

            // Create a child control to insert javascript includes
            m_scriptLoader = new LiteralControl();
            this.Controls.Add(m_scriptLoader);

        }

        /// <summary>
        /// Generates the initialization script for this control.
        /// </summary>
        /// <returns></returns>
        public string GetInitializeScript()
        {
            // Ensures m_callbackFunc is set before it is embedded in the script below.
            LoadCallbackFunc();
            StringBuilder initializeOutput = new StringBuilder();

            // Start the initialize function
            initializeOutput.Append("function Initialize_" + this.ClientID + "() {");
            // The wrapper forwards its own this and all arguments to
            // LF.ACEGrid.prototype.callback_bridgeFunc and is handed to the grid as its callback.
            initializeOutput.AppendLine("var " + ClientID + "_callbackFunc = function(args, callbackReturn, context, callbackError) { " + m_callbackFunc + " };");
            // With ClientID "ace1" this stores the grid as waWindow.ace1 with grid ID "ace1_grid".
            initializeOutput.AppendFormat("waWindow.{0} = new LF.ACEGrid('{0}_grid', dojo.byId('{1}'), {0}_callbackFunc);",
                this.ClientID, m_containerDiv.ClientID);
            // Next, with EntryID "42", repository "Main" and SetDisabled false, the call written
            // is waWindow.ace1.initialize(42, 'Main', true); bool.ToString gives "True",
            // lowercased into a JavaScript literal.
            initializeOutput.AppendLine("");
            // EntryID is written unquoted, so it must be a numeric literal; the repository name is
            // placed inside single quotes, so its backslashes and quotes are escaped.
            initializeOutput.AppendFormat("waWindow.{0}.initialize({1}, '{2}', {3});",
                this.ClientID, this.EntryID, this.RepositoryName.Replace(@"\", @"\\").Replace("'", "\\'"), (!SetDisabled).ToString().ToLower());
            initializeOutput.AppendLine("");
            // Caller-supplied script runs only after the grid is initialized, inside the same
            // function.
            if (ClientOnInitialize.Length > 0)
                initializeOutput.Append(ClientOnInitialize);
            // End the function and attach it to onload event
            initializeOutput.Append("}");
            // dojo.addOnLoad defers the initializer until dojo reports the page loaded, so the
            // panel element and the localization maps registered after this script exist when it
            // runs.
            initializeOutput.Append("dojo.addOnLoad(Initialize_" + this.ClientID + ");");

            return initializeOutput.ToString();
        }

        /// <summary>
        /// Builds two global JavaScript maps keyed by each right's numeric value:
        /// ACCESS_RIGHTS_DESC_MAP to its localized description and ACCESS_RIGHTS_ROW_MAP to its
        /// position in the list; needs this.Page.Session, since the repository comes from the
        /// session's ConnectionManager.
        /// </summary>
        public string GetLocalizedValues()
        {
            StringBuilder localizeOut = new StringBuilder();

            List<string> localizeComponents = new List<string>();

            localizeComponents.Clear();

            ConnectionManager mgr = ConnectionManager.GetConnectionManager(this.Page.Session);
            LFDatabase db = mgr.GetRepositoryByName(this.RepositoryName);
            // The two arrays are read by the same index, so they must have the same length and
            // order; each right's name selects its description.
            Access_Right[] eRights = AccessRightsHelpers.Instance.getValidEntryAccessRights(db.Server);
            string[] eRightNames = AccessRightsHelpers.Instance.getValidEntryAccessRightsString(db.Server);
            for (int i = 0; i < eRights.Length; i++)
            {
                Access_Right right = eRights[i];
                string rightName = eRightNames[i];

                // "d" on the int gives plain decimal digits, used as a quoted JavaScript key such
                // as '4'.
                string rightEnum = ((int)right).ToString("d");
                // For a right named N the string key is "ACCESS_RIGHT_N_DESC".
                string rightDesc = StringTable.GetString(
                    string.Format("{0}_{1}_{2}", "ACCESS_RIGHT", rightName, "DESC"));

                // Double quotes in the description are backslash-escaped because the value sits in
                // a double-quoted JavaScript string.
                localizeComponents.Add(string.Format("'{0}':\"{1}\"", rightEnum, rightDesc.Replace("\"", "\\\"")));
            }
            // The doubled braces are literal braces, giving for rights valued 4 and 8
            // ACCESS_RIGHTS_DESC_MAP = {'4':"…",'8':"…"}; with no rights it is {}.
            localizeOut.AppendFormat("ACCESS_RIGHTS_DESC_MAP = {{{0}}};",
            string.Join(",", localizeComponents.ToArray()));

            // The list is reused, so it is emptied before the row map is built.
            localizeComponents.Clear();

            for (int i = 0; i < eRights.Length; ++i)
            {
                Access_Right right = eRights[i];
                string rightEnum = ((int)right).ToString("d");

                // Each right maps to its index, so the first right is row 0 and the third row 2,
                // following the order getValidEntryAccessRights returned.
                localizeComponents.Add(string.Format("'{0}':{1}", rightEnum, i));
            }
            localizeOut.AppendFormat("ACCESS_RIGHTS_ROW_MAP = {{{0}}};",
            string.Join(",", localizeComponents.ToArray()));

            return localizeOut.ToString();
        }

        /**
         * Section #2:       Core control generators
         */

        /// <summary>
        /// The javascript callback function that will be invoked by the client side.
        /// </summary>
        protected string m_callbackFunc;
        /// <summary>
        /// Sets the default bridge call only when nothing is assigned yet, so a value already
        /// placed in the protected field is kept.
        /// </summary>
        protected void LoadCallbackFunc()
        {
            if (m_callbackFunc == null)
            {
                m_callbackFunc =
                    "LF.ACEGrid.prototype.callback_bridgeFunc.apply(this, arguments);";
            }
        }

        #region Page Events

        protected override void OnLoad(EventArgs e)
        {
            string jsExtn = ".js";
            string djConfig = "dojo.js";

            base.OnLoad(e);

            // The literal is reset on every load, so turning AutoLoadJavascript off drops the
            // tags; when on, dojo.js is written before accessrights.js, with parseOnLoad enabled.
            if (this.AutoLoadJavascript)
            {
                StringBuilder jsRefs = new StringBuilder();
                jsRefs.AppendFormat("<script type='text/javascript' src='{0}dojo/{1}' djConfig='parseOnLoad: true'></script>",
                    this.JavascriptSource, djConfig);
                jsRefs.AppendFormat("<script type='text/javascript' src='{0}comp/accessrights{1}'></script>",
                    this.JavascriptSource, jsExtn);

                m_scriptLoader.Text = jsRefs.ToString();
            }
            else
            {
                m_scriptLoader.Text = "";
            }

            ClientScriptManager clientScriptMgr = this.Page.ClientScript;
            string scriptKey = this.GetInitializeScript();
            // Keys combine the control's type and ClientID, so each instance on a page registers
            // its own scripts once; true wraps each in script tags, emitted at the end of the form
            // after the markup.
            clientScriptMgr.RegisterStartupScript(this.GetType(), this.ClientID + "Initialize", scriptKey, true);

            string localizeKey = this.GetLocalizedValues();
            clientScriptMgr.RegisterStartupScript(this.GetType(), this.ClientID + "Localize", localizeKey, true);
        }

        protected override void RenderContents(System.Web.UI.HtmlTextWriter output)
        {
            // Sizes are copied at render time, so values set after the constructor reach the
            // panel.
            this.m_containerDiv.Height = Height;
            this.m_containerDiv.Width = Width;
            // Reapplies SetDisabled once ViewState and any property sets are in place; the Apply
            // button is left out.
            m_bttnAllowAll.Enabled = !SetDisabled;
            m_bttnDenyAll.Enabled = !SetDisabled;
            m_bttnClearAll.Enabled = !SetDisabled;
            // Renders the children in order, the layout table and then the script-tag literal; the
            // outer tag is left to WebControl's Render.
            foreach (Control child in Controls)
            {
                child.RenderControl(output);
            }
        }

        #endregion

        
    }
}
