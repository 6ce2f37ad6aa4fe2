/*
 * Renders a server-side container div for a client-side entry listing grid and emits the
 * JavaScript that creates and configures that grid after the page loads. Most settings live in
 * ViewState, and their getters supply the defaults. The settings are read when the script is
 * assembled. OnLoad decides whether script tags for dojo and the grid library are written into a
 * literal child. OnPreRender registers the generated initializer as a startup script, and
 * RenderContents sizes the container div and writes the children. GetInitializeScript calls
 * LoadCallbackFunc itself first, because the callback body must be filled before it is
 * concatenated.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Common.Controls
{
    [DefaultProperty("Text"),
     ToolboxData("<{0}:EntryListingControl runat=server></{0}:EntryListingControl>")]
    public class EntryListingControl : WebControl, INamingContainer
    {
        /// <summary>
        /// Inner div the client grid is built into; its ClientID is looked up with dojo.byId inside
        /// the generated initializer.
        /// </summary>
        protected Panel m_containerDiv;
        /// <summary>
        /// Receives the script tags written by OnLoad; it renders after the container because the
        /// constructor adds it second.
        /// </summary>
        protected LiteralControl m_scriptLoader;
        /// <summary>
        /// JavaScript body of the callback wrapper; stays null until LoadCallbackFunc sets it.
        /// </summary>
        protected string m_callbackFunc;
        string m_imgCallback;
        /// <summary>
        /// Held in a field rather than ViewState, so a value set before a postback is not restored
        /// on that postback.
        /// </summary>
        string m_columnWidths = "";
        Obnevio.WebAccess.Common.UserSettings.DisplayColumnListing m_dcl = new DisplayColumnListing();

        /// <summary>
        /// Both children are added here, so they exist before any lifecycle event; the fixed ID
        /// container is made unique per instance because this control is a naming container.
        /// </summary>
        public EntryListingControl() : base()
        {
            m_containerDiv = new Panel();
            m_containerDiv.ID = "container";
            this.Controls.Add(m_containerDiv);
            m_scriptLoader = new LiteralControl();
            this.Controls.Add(m_scriptLoader);
        }

        [Localizable(true),
         Bindable(true),
         Category("Appearance"),
         DefaultValue("1")]
        public string StartingFolderID
        {
            get
            {
                // An unset value reads as "1"; an empty string that was set is returned as is and
                // does not fall back to the default.
                string s = (string)ViewState["StartingFolderID"];
                if (s != null)
                {
                    return s;
                }
                else
                    return "1";
            }
            set
            {
                ViewState["StartingFolderID"] = value;
            }
        }

        [Bindable(true),
         Localizable(true),
         Category("Appearance"),
         DefaultValue("")]
        public string RepositoryName
        {
            get
            {
                String s = (String)ViewState["RepositoryName"];
                return ((s == null) ? String.Empty : s);
            }

            set
            {
                ViewState["RepositoryName"] = value;
            }
        }

        [Bindable(true),
         Localizable(true),
         Category("Behavior"),
         DefaultValue(true)]
        public bool AllowMultiSelect
        {
            get
            {
                if (ViewState["AllowMultiSelect"] == null)
                    return true;
                else
                    return (bool)ViewState["AllowMultiSelect"];
            }
            set
            {
                ViewState["AllowMultiSelect"] = value;
            }
        }

        [Bindable(true),
         Category("Appearance"),
         Localizable(true),
         DefaultValue("")]
        public string IconPath
        {
            get
            {
                string s = (string)ViewState["IconPath"];
                if (s != null)
                    return s;
                else
                    return string.Empty;
            }
            set
            {
                ViewState["IconPath"] = value;
            }
        }

        public string ImageCallback
        {
            get
            {
                // Built lazily from IconPath and cached in a field, so a change to IconPath after
                // the first read is not picked up. For IconPath icons/ the result is
                // function(img){ return 'icons/' + img; }. Assigning an empty string makes the
                // next read rebuild it.
                if (string.IsNullOrEmpty(this.m_imgCallback))
                {
                    this.m_imgCallback = "function(img){ return '" + this.IconPath + "' + img; }";
                }

                return this.m_imgCallback;
            }
            set
            {
                this.m_imgCallback = value;
            }
        }

        [Category("Data"), Localizable(true),Bindable(true)]
        [DefaultValue(true)]
        public bool AutoLoadJavascript
        {
            get
            {
                // The ViewState key is SelfLoadJavascript rather than the property name; a missing
                // entry means true.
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

        [Localizable(true),
        Bindable(true),
        Category("Data"),
        DefaultValue("js-src/")]
        public string JavascriptSource
        {
            get
            {
                string s = (string)ViewState["JavascriptSource"];
                if (s != null)
                {
                    return s;
                }
                else
                    return "js-src/";
            }
            set
            {
                ViewState["JavascriptSource"] = value;
            }
        }

    

         [Bindable(true),
         Category("Behavior"),
         DefaultValue(""),
         Localizable(true)]
        public string ClientOnInitialize
        {
            get
            {
                string s = (string)ViewState["ClientOnInitialize"];
                if (s != null)
                    return s;
                else
                    return "";
            }
            set
            {
                ViewState["ClientOnInitialize"] = value;
            }
        }


         [Localizable(false),
        Category("Appearance"),
        DefaultValue(""),
        Bindable(true)]
         public string ColumnWidths
         {
             get {return m_columnWidths;}
             set { m_columnWidths = value;}
         }

        [Bindable(true),
            Localizable(true),
            Category("Behavior"),
            DefaultValue("")]
        public string ClientOnPreInitialize
        {
            get
            {
                string s = (string)ViewState["ClientOnPreInitialize"];
                if (s != null)
                    return s;
                else
                    return "";
            }
            set
            {
                ViewState["ClientOnPreInitialize"] = value;
            }
        }

        [Localizable(true),
        Bindable(true),
        Category("Data"),
        DefaultValue(true)]
        public bool AllowRename
        {
            get
            {
                // A missing entry reads as false; the value reaches the client as a lowercase true
                // or false literal in preinitialize.
                if (ViewState["AllowRename"] == null)
                    return false;
                else
                    return (bool)ViewState["AllowRename"];
            }
            set
            {
                ViewState["AllowRename"] = value;
            }
        }

        public Obnevio.WebAccess.Common.UserSettings.DisplayColumnListing DisplayColumnListing
        {
            get{return m_dcl;}
            set{m_dcl = value;}
        }

        public int LastRequestedFolder
        {
            get
            {
                // Any failure to read the session value is swallowed and yields 1, whether the key
                // is absent (unboxing null) or holds something other than an int.
                int folder = 1;
                try
                {
                    folder = (int)Page.Session["LastReqFolder"];
                }
                catch (Exception)
                {
                }
                return folder;
            }
            set
            {
                Page.Session["LastReqFolder"] = value;
            }
        }

        public string GetInitializeScript()
        {
            // Must run first, so that m_callbackFunc is non-null before it is concatenated into
            // the wrapper.
            LoadCallbackFunc();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Everything is wrapped in a function named after ClientID, so several instances on
            // one page get distinct functions; dojo.addOnLoad at the end defers that function
            // until dojo reports the page loaded.
            sb.Append("function Initialize_"+this.ClientID+"() {");
            // Declares a local wrapper with the four-argument callback shape, whose body is
            // m_callbackFunc.
            sb.Append("var "+this.ClientID+"_callbackFunc = function(args, callbackReturn, context, callbackError) { "+ m_callbackFunc +" };");
            sb.AppendFormat("waWindow.{0} = new LF.EntryListingGrid();",this.ClientID);
            // Raw hook script runs after the grid object exists on waWindow but before
            // preinitialize is called.
            if (this.ClientOnPreInitialize.Length > 0)
            {
                sb.Append(this.ClientOnPreInitialize);
            }
            // ImageCallback is inserted unquoted as a function literal, and AllowRename's
            // True/False text is lowercased into a JavaScript boolean.
            sb.AppendFormat("waWindow.{0}.preinitialize('{0}', dojo.byId('{1}'), {2}, {0}_callbackFunc, {3});",
                this.ClientID, this.m_containerDiv.ClientID,this.ImageCallback,this.AllowRename.ToString().ToLower());
            // StartingFolderID is inserted unquoted, so it must be a JavaScript literal;
            // RepositoryName is inside single quotes, so its quotes and backslashes are escaped.
            sb.AppendFormat("waWindow.{0}.initialize({1}, '{2}', document.body);",this.ClientID,StartingFolderID,EscapeSingleQuoted(RepositoryName));
            sb.AppendFormat("waWindow.{0}.allowMultiselect({1});",this.ClientID,this.AllowMultiSelect?"true":"false");

            // Raw hook script runs last, after multiselect has been set.
            if (ClientOnInitialize.Length > 0)
            {
                sb.Append(ClientOnInitialize);
            }
            sb.Append("}");
            sb.Append("dojo.addOnLoad(Initialize_" + this.ClientID + ");");
            return sb.ToString();
        }

        /// <summary>
        /// Backslashes are doubled before quotes are escaped; the reverse order would double the
        /// backslash just added before each quote. Example: a\b'c becomes a\\b\'c.
        /// </summary>
        private static string EscapeSingleQuoted(string value)
        {
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        protected void LoadCallbackFunc()
        {
            if (m_callbackFunc == null)
            {
                ClientScriptManager cs = Page.ClientScript;
                // The wrapper passes its own this and all arguments unchanged to the grid
                // prototype's callback_bridgeFunc.
                m_callbackFunc = "LF.EntryListingGrid.prototype.callback_bridgeFunc.apply(this,arguments);";
            }
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // JavascriptSource is prefixed directly to the paths, so it needs a trailing slash:
            // the default js-src/ gives js-src/dojo/dojo.js. dojo.js is written first, and the
            // registered initializer depends on dojo.addOnLoad.
            if (AutoLoadJavascript)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendFormat("<script type='text/javascript' src='{0}dojo/dojo.js' djConfig='parseOnLoad: true'></script>", JavascriptSource);
                sb.AppendFormat("<script type='text/javascript' src='{0}comp/wa90_debug.js'></script>", JavascriptSource);
                m_scriptLoader.Text = sb.ToString();
            }
            else
            {
                // With auto-loading off, the literal renders nothing.
                m_scriptLoader.Text = "";
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            ClientScriptManager cs = Page.ClientScript;
            // Built at PreRender, so property changes made during event handling are included. The
            // type plus ClientID key means a second registration for the same instance is ignored,
            // and true makes the framework add the script tags.
            string initScript = GetInitializeScript();
            cs.RegisterStartupScript(this.GetType(), this.ClientID + "Initialize", initScript, true);
        }

        protected override void RenderContents(HtmlTextWriter output)
        {
            // Copies the control's size onto the inner div, then renders each child directly: the
            // container first, then the script tags.
            if (this.Height != null)
                m_containerDiv.Height = this.Height;

            if (this.Width != null)
                m_containerDiv.Width = this.Width;
            foreach (Control c in this.Controls)
            {
                c.RenderControl(output);
            }
        }
    }
}
