/*
 * Renders a server-side access-rights editor whose grid is built in the browser. The constructor
 * adds a show-inherited checkbox, an empty container panel, Add and Remove buttons and a literal
 * for script tags, and it refills a static list of right pairs that all instances share. During
 * OnLoad the buttons are enabled or disabled from SetDisabled, and the literal optionally receives
 * script tags for dojo and the grid code. OnLoad also registers two startup scripts: one builds
 * and initializes an LF.AccessControlGrid on page load, and the other publishes localized scope
 * names, selectable scope values and the right pairs as JavaScript globals. RenderContents then
 * writes the children in the order they were added.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LFSO91Lib;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Controls
{

    //***********************************************************************************
    // Checkbox: m_showInheritedCB
    // Button: m_bttnAdd
    // Button: m_bttnRemove
    // 
    // Note: the individual ACE row controls are added/removed dynamically in javascript
    //***********************************************************************************


    [System.Web.UI.ToolboxData("<{0}:AccessRightsControl runat=server></{0}:AccessRightsControl>")]
	[System.ComponentModel.DefaultProperty("Text")]
    public class AccessRightsControl : System.Web.UI.WebControls.WebControl, System.Web.UI.INamingContainer
    {
        #region member vars
        protected System.Web.UI.WebControls.CheckBox m_showInheritedCB;
        protected System.Web.UI.WebControls.Button m_bttnAdd;
        protected System.Web.UI.WebControls.Button m_bttnRemove;
        protected System.Web.UI.WebControls.Panel m_containerDiv;

        //below are for js loading
        protected System.Web.UI.LiteralControl m_scriptLoader;
        /// <summary>
        /// This is the JavaScript statement placed inside each instance's callback wrapper.
        /// LoadCallbackFunc fills in the default bridge only while it is still null, so a value
        /// assigned before GetInitializeScript runs is kept.
        /// </summary>
        protected string m_callbackFunc;


        /// <summary>
        /// Every instance shares this list. Each constructor clears and refills it under a lock,
        /// and GetLocalizedValues reads it under the same lock, so a reader never sees the list
        /// half rebuilt.
        /// </summary>
        private static List<AccessRightCondition> rightsPreconditions = new List<AccessRightCondition>();

        protected static string _iconPath = "../TrusteeIcon.aspx";
        /// <summary>
        /// A one-element array holds the enum's default (zero) value. That scope is left out of
        /// SCOPE_VALUES and SCOPE_TEXT but still appears in LOCALIZED_SCOPE_MAP.
        /// </summary>
        protected static EntryAce_Scope[] filteredScopes = new EntryAce_Scope[1];
        /// <summary>
        /// The List constructor copies filteredScopes into this list, which serves the Contains
        /// checks in GetLocalizedValues.
        /// </summary>
        protected static List<EntryAce_Scope> lFilteredScopes = new List<EntryAce_Scope>(filteredScopes);
        #endregion

        #region public properties
        [System.ComponentModel.Localizable(true)]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Category("Appearance")]
        public bool SetDisabled
        {
            // Returns false when the value was never set. Because it lives in ViewState, an
            // assigned value survives postbacks. OnLoad disables both buttons from it, and
            // GetInitializeScript passes its negation to the grid.
            get
            {
                if (this.ViewState["SetDisabled"] == null)
                {
                    return false;
                }
                else
                {
                    return (bool)this.ViewState["SetDisabled"];
                }
            }
            set { this.ViewState["SetDisabled"] = value; }
        }

        [System.ComponentModel.Localizable(true)]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue("")]
        public string RepositoryName
        {
            get
            {
                string s = (string)this.ViewState["RepositoryName"];
                if (s != null)
                {
                    return s;
                }
                else
                {
                    return string.Empty;
                }
            }
            set { this.ViewState["RepositoryName"] = value; }
        }

        [System.ComponentModel.Localizable(true)]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue("")]
        public string EntryID
        {
            get
            {
                string s = (string)this.ViewState["EntryID"];
                if (s != null)
                {
                    return s;
                }
                else
                {
                    return string.Empty;
                }
            }
            set { this.ViewState["EntryID"] = value; }
        }
        [System.ComponentModel.Localizable(true)]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue("")]
        public string IconPath
        {
            get
            {
                string s = (string)this.ViewState["IconPath"];
                if (s != null)
                {
                    return s;
                }
                else
                {
                    return string.Empty;
                }
            }
            set { this.ViewState["IconPath"] = value; }
        }

        [System.ComponentModel.Localizable(true)]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.DefaultValue(true)]
        public bool AutoLoadJavascript
        {
            // The value is stored under the ViewState key "SelfLoadJavascript" rather than under
            // the property name. When unset it is true, so script tags are emitted by default.
            get
            {
                if (this.ViewState["SelfLoadJavascript"] == null)
                {
                    return true;
                }
                else
                {
                    return (bool)this.ViewState["SelfLoadJavascript"];
                }
            }
            set { this.ViewState["SelfLoadJavascript"] = value; }
        }
        [System.ComponentModel.Localizable(true)]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.DefaultValue("js-src/")]
        public string JavascriptSource
        {
            // OnLoad uses this as a raw prefix, so it needs a trailing slash; the default
            // "js-src/" yields js-src/dojo/dojo.js and js-src/comp/accessrights.js.
            get
            {
                string s = (string)this.ViewState["JavascriptSource"];
                if (s != null)
                {
                    return s;
                }
                else
                {
                    return "js-src/";
                }
            }
            set { this.ViewState["JavascriptSource"] = value; }
        }
        [System.ComponentModel.Localizable(true)]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.DefaultValue("")]
        public string ClientOnInitialize
        {
            // Appended verbatim at the end of the generated Initialize function, after the grid is
            // created and initialized. It must therefore be complete JavaScript statements, and it
            // can refer to waWindow.<ClientID>.
            get
            {
                string s = (string)this.ViewState["ClientOnInitialize"];
                if (s != null)
                {
                    return s;
                }
                else
                {
                    return "";
                }
            }
            set { this.ViewState["ClientOnInitialize"] = value; }
        }
        #endregion

        #region properties to read value from child controls
        /// <summary>
        /// These expose the client IDs of the checkbox and the two buttons so that page script can
        /// locate those elements.
        /// </summary>
        public string cbID
        {
            get { return m_showInheritedCB.ClientID; }
        }

        public string addID
        {
            get { return m_bttnAdd.ClientID; }
        }

        public string removeID
        {
            get { return m_bttnRemove.ClientID; }
       }
        #endregion

        #region Constructor
        /// <summary>
        /// Builds the child controls in the order they render: checkbox, grid container, Add,
        /// Remove, then the script-loader literal, so any script tags come after the container
        /// markup. The checkbox and button captions come from StringTable.
        /// </summary>
        public AccessRightsControl()
        {
            m_showInheritedCB = new System.Web.UI.WebControls.CheckBox();
            m_showInheritedCB.ID = "cbShowInherited";
            m_showInheritedCB.Text = StringTable.GetString("SHOW_INHERITED_RIGHTS");
            m_showInheritedCB.Checked = true;
            this.Controls.Add(m_showInheritedCB);

            m_containerDiv = new System.Web.UI.WebControls.Panel();
            m_containerDiv.CssClass = "AccessRightsGridClass";
            m_containerDiv.ID = "container";
            this.Controls.Add(m_containerDiv);

            m_bttnAdd = new System.Web.UI.WebControls.Button();
            m_bttnAdd.CssClass = "AccessRightsBttnClass";
            m_bttnAdd.ID = "BttnAdd";
            m_bttnAdd.Text = StringTable.GetString("ADD_EXPAND");
            this.Controls.Add(m_bttnAdd);

            m_bttnRemove = new System.Web.UI.WebControls.Button();
            m_bttnRemove.ID = "BttnRemove";
            m_bttnRemove.CssClass = "AccessRightsBttnClass";
            m_bttnRemove.Text = StringTable.GetString("REMOVE");
            this.Controls.Add(m_bttnRemove);

            m_scriptLoader = new System.Web.UI.LiteralControl();
            this.Controls.Add(m_scriptLoader);
           
            // Every new instance rebuilds the shared list with the same ten pairs, and the lock
            // keeps this from interleaving with another constructor or with GetLocalizedValues.
            // Browse is paired with seven rights, EditDocument with EditMetadata and EditPage, and
            // Copyable with Delete.
            lock (rightsPreconditions)
            {
            rightsPreconditions.Clear();
            rightsPreconditions.Add(new AccessRightCondition(Shared.EntryAccessRightBrowse, Shared.EntryAccessRightReadMetadata));
            rightsPreconditions.Add(new AccessRightCondition(Shared.EntryAccessRightBrowse, Shared.EntryAccessRightReadPage));
            rightsPreconditions.Add(new AccessRightCondition(Shared.EntryAccessRightBrowse, Shared.EntryAccessRightReadLink));
            rightsPreconditions.Add(new AccessRightCondition(Shared.EntryAccessRightBrowse, Shared.EntryAccessRightEditDocument));
            rightsPreconditions.Add(new AccessRightCondition(Shared.EntryAccessRightBrowse, Shared.EntryAccessRightEditMetadata));
            rightsPreconditions.Add(new AccessRightCondition(Shared.EntryAccessRightBrowse, Shared.EntryAccessRightEditPage));
            rightsPreconditions.Add(new AccessRightCondition(Shared.EntryAccessRightBrowse, Shared.EntryAccessRightEditInRepository));
            rightsPreconditions.Add(new AccessRightCondition(Shared.EntryAccessRightEditDocument, Shared.EntryAccessRightEditMetadata));
            rightsPreconditions.Add(new AccessRightCondition(Shared.EntryAccessRightEditDocument, Shared.EntryAccessRightEditPage));
            rightsPreconditions.Add(new AccessRightCondition(Shared.EntryAccessRightCopyable, Shared.EntryAccessRightDelete));
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Builds a script that defines Initialize_&lt;ClientID&gt; and hands it to dojo.addOnLoad,
        /// so the grid is created only after the page and dojo have loaded. ClientID keeps the
        /// function, the callback variable and the waWindow property distinct for each instance.
        /// </summary>
        public string GetInitializeScript()
        {
            LoadCallbackFunc();
            System.Text.StringBuilder script = new System.Text.StringBuilder();

            script.Append("function Initialize_" + this.ClientID + "() {");
            // The wrapper gives the grid a per-instance callback whose body is m_callbackFunc.
            // With the default bridge, it forwards its own this and arguments to
            // LF.AccessControlGrid.prototype.callback_bridgeFunc.
            script.Append("var " + this.ClientID + "_callbackFunc = function(args, callbackReturn, context, callbackError) { " + m_callbackFunc + " };");

            // The grid constructor receives the grid id '<ClientID>_grid', the container div found
            // by its ClientID, IconPath quoted as given, and the wrapper defined above.
            script.AppendFormat("waWindow.{0} = new LF.AccessControlGrid('{0}_grid', dojo.byId('{1}'), '{2}', {0}_callbackFunc);", this.ClientID, m_containerDiv.ClientID, IconPath);
            // EntryID is written without quotes, so it lands as a JavaScript literal such as a
            // number. Backslashes in RepositoryName are doubled before quotes are escaped, because
            // the reverse order would double the backslash added for each quote; a\b'c becomes
            // 'a\\b\'c'. The last argument is the negated SetDisabled as lowercase text, so
            // SetDisabled false gives true.
            script.AppendFormat("waWindow.{0}.initialize({1}, '{2}', {3});", this.ClientID, EntryID, RepositoryName.Replace(@"\", @"\\").Replace("'", "\\'"), (!SetDisabled).ToString().ToLower());
            if (ClientOnInitialize.Length > 0)
            {
                script.Append(ClientOnInitialize);
            }
           
            script.Append("}");
            script.Append("dojo.addOnLoad(Initialize_" + this.ClientID + ");");

            return script.ToString();

        }



        /// <summary>
        /// Returns a script that sets four page globals for the client grid. Each section clears
        /// and reuses the same list and joins its entries with commas, so an empty source yields []
        /// or {}.
        /// </summary>
        public string GetLocalizedValues()
        {
            System.Text.StringBuilder localizedScript = new System.Text.StringBuilder();
            List<string> list = new List<string>();

            // LOCALIZED_SCOPE_MAP
            list.Clear();
            // Maps every enum value, filtered or not, to its localized name, escaping any double
            // quotes in the names. Casting each boxed value to int requires the enum's underlying
            // type to be int. The output looks like LOCALIZED_SCOPE_MAP={0:"...",1:"..."};.
            foreach (int i in Enum.GetValues(typeof(EntryAce_Scope)))
            {
                EntryAce_Scope enScope = (EntryAce_Scope)Enum.ToObject(typeof(EntryAce_Scope), i);
                string scopeDispName = getScopeDisplayString(enScope);
                list.Add(string.Format("{0}:\"{1}\"", i, scopeDispName.Replace("\"", "\\\"")));
            }
            // The tripled braces in the format string emit a literal { and } around the joined
            // entries.
            localizedScript.AppendFormat("LOCALIZED_SCOPE_MAP={{{0}}};", string.Join(",", list.ToArray()));

            // SCOPE_VALUES
            list.Clear();
            // Collects the numeric values of the scopes that are not filtered out. SCOPE_TEXT
            // walks the enum in the same order with the same filter, so the two arrays stay
            // index-aligned.
            foreach (int i in Enum.GetValues(typeof(EntryAce_Scope)))
            {
                EntryAce_Scope scope = (EntryAce_Scope)Enum.ToObject(typeof(EntryAce_Scope), i);
                if (!lFilteredScopes.Contains(scope))
                {
                    list.Add(i.ToString());
                }
            }
            localizedScript.AppendFormat("SCOPE_VALUES=[{0}];", string.Join(",", list.ToArray()));

            // SCOPE_TEXT
            list.Clear();
            foreach (int i in Enum.GetValues(typeof(EntryAce_Scope)))
            {
                EntryAce_Scope scope = (EntryAce_Scope)Enum.ToObject(typeof(EntryAce_Scope), i);
                if (!lFilteredScopes.Contains(scope))
                {
                    string scopeDispName = getScopeDisplayString(scope);
                    list.Add("\"" + scopeDispName.Replace("\"", "\\\"") + "\"");
                }
            }
            localizedScript.AppendFormat("SCOPE_TEXT=[{0}];", string.Join(",", list.ToArray()));

            // RIGHTS_PRECONDITIONS
            list.Clear();
            // Each condition's ToString output is written into the array without quotes, so it
            // must already be valid JavaScript.
            lock (rightsPreconditions)
            {
                foreach (AccessRightCondition cond in rightsPreconditions)
                {
                    list.Add(cond.ToString());
                }
            }
            localizedScript.AppendFormat("RIGHTS_PRECONDITIONS=[{0}];", string.Join(",", list.ToArray()));

            return localizedScript.ToString();
        }

        /// <summary>
        /// Looks up the StringTable key "&lt;enum member name&gt;_DESC" for a scope; a member named
        /// X maps to the key X_DESC.
        /// </summary>
        protected static string getScopeDisplayString(EntryAce_Scope enAceScope)
        {
            string scopeDispName = string.Format("{0}_{1}", Enum.GetName(typeof(EntryAce_Scope), enAceScope), "DESC");
            return StringTable.GetString(scopeDispName);
        }
           

        /// <summary>
        /// Because the default is set only when nothing was assigned, repeated calls keep the first
        /// value.
        /// </summary>
        protected void LoadCallbackFunc()
        {
            // format is designed so each control in page gets called back to use separate js_instance w/ non-colliding ctx
            if (m_callbackFunc == null)
            {
                m_callbackFunc = "LF.AccessControlGrid.prototype.callback_bridgeFunc.apply(this, arguments);";
            }
        }

        #endregion

	
         #region renders, load, init
        /// <summary>
        /// Runs on every request: it sets the button state, chooses the script-loader markup, then
        /// registers the init and localization scripts. The keys combine ClientID with "Initialize"
        /// and "Localize", so instances do not collide and a repeat registration under the same key
        /// is ignored. Passing true wraps each script in script tags.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            string jsExt = ".js";
            string dojoExt = "dojo.js";

            base.OnLoad(e);

            m_bttnAdd.Enabled = !SetDisabled;
            m_bttnRemove.Enabled = !SetDisabled;

            if (AutoLoadJavascript)
            {
                System.Text.StringBuilder tmp = new System.Text.StringBuilder();
                // When AutoLoadJavascript is false, the literal stays empty and the page must load
                // dojo and accessrights.js itself.
                tmp.AppendFormat ("<script type='text/javascript' src='{0}dojo/{1}' djConfig='parseOnLoad: true'></script>", JavascriptSource, dojoExt);
                tmp.AppendFormat("<script type='text/javascript' src='{0}comp/accessrights{1}'></script>", JavascriptSource, jsExt);
                this.m_scriptLoader.Text = tmp.ToString();
            }
            else
            {
                this.m_scriptLoader.Text = "";
            }

            // Register WA client script block
            System.Web.UI.ClientScriptManager cs = Page.ClientScript;
            string scriptText = GetInitializeScript();
            cs.RegisterStartupScript(this.GetType(), this.ClientID + "Initialize", scriptText, true);

            // Register localized strings
            string localizedStrings = GetLocalizedValues();
            // These assignments run as the page is parsed, while Initialize_<ClientID> waits for
            // dojo.addOnLoad, so the globals exist before the grid is built.
            cs.RegisterStartupScript(this.GetType(), this.ClientID + "Localize", localizedStrings, true);
        }

        /// <summary>
        /// Sizes the grid container to the control's Height and Width, then writes each child in
        /// Controls order in place of the base rendering of children.
        /// </summary>
        protected override void RenderContents(System.Web.UI.HtmlTextWriter output)
        {
            this.m_containerDiv.Height = this.Height;
            this.m_containerDiv.Width = this.Width;

            foreach (System.Web.UI.Control c in this.Controls)
            {
                c.RenderControl(output);
            }

        }
        #endregion

  
    }
}
