/*
 * Hosts a client-side sticky-note history grid for one note on one document page. The constructor
 * places a container div and a script literal. All the script work happens in RenderContents: it
 * fills the literal with script tags, registers the initializer from GetInitializeScript, sizes
 * the container and renders the children. DocID, PageID and SNoteID have no defaults, so they must
 * be set before rendering.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.ComponentModel;

namespace Obnevio.WebAccess.Common.Controls
{
    [DefaultProperty("Text"),
    ToolboxData("<{0}:StickyNoteHistoryControl runat=server></{0}:StickyNoteHistoryControl>")]
    public class StickyNoteHistoryControl : System.Web.UI.WebControls.WebControl, INamingContainer
    {
        protected Panel m_containerDiv;
        protected LiteralControl m_scriptLoader;
        /// <summary>
        /// Body of the client callback wrapper, set once by LoadCallbackFunc.
        /// </summary>
        protected string m_callbackFunc;

        public StickyNoteHistoryControl()
            : base()
        {
            m_containerDiv = new Panel();
            m_containerDiv.ID = "container";
            this.Controls.Add(m_containerDiv);
            m_scriptLoader = new LiteralControl();
            this.Controls.Add(m_scriptLoader);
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
        Category("Appearance"),
        DefaultValue("")]
        public int DocID
        {
            get
            {
                // There is no default: unboxing a missing entry throws, so a value must be
                // assigned before the script is built. The same holds for PageID and SNoteID.
                return (int)ViewState["DocID"];
            }

            set
            {
                ViewState["DocID"] = value;
            }
        }

        [Bindable(true),
        Localizable(true),
        Category("Appearance"),
        DefaultValue("")]
        public int PageID
        {
            get
            {
                return (int)ViewState["PageID"];
            }

            set
            {
                ViewState["PageID"] = value;
            }
        }

        [Bindable(true),
        Localizable(true),
        Category("Appearance"),
        DefaultValue("")]
        public int SNoteID
        {
            get
            {
                return (int)ViewState["SNoteID"];
            }
            set
            {
                ViewState["SNoteID"] = value;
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

        [Category("Data"), Localizable(true), Bindable(true)]
        [DefaultValue(true)]
        public bool AutoLoadJavascript
        {
            get
            {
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
        DefaultValue("js-src")]
        public string JavascriptSource
        {
            get
            {
                // An unset value reads as ../js-src/. The value is prefixed directly to the script
                // paths, so a custom value needs a trailing slash.
                string s = (string)ViewState["JavascriptSource"];
                if (s != null)
                {
                    return s;
                }
                else
                    return "../js-src/";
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

        /// <summary>
        /// Lines are newline-separated. The initializer creates a grid with id ClientID_grid inside
        /// the container div, passing an empty third argument, then calls initialize with the
        /// repository name and the three IDs.
        /// </summary>
        public string GetInitializeScript()
        {
            LoadCallbackFunc();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendLine("function Initialize_" + this.ClientID + "() {");
            sb.AppendLine("var " + this.ClientID + "_callbackFunc = function(args, callbackReturn, context, callbackError) { " + m_callbackFunc + " };");
            sb.AppendFormat("waWindow.{0} = new LF.SNHistoryGrid('{0}_grid', dojo.byId('{1}'), '', {0}_callbackFunc);\n",
                            this.ClientID, this.m_containerDiv.ClientID);
            // The repository name is single-quoted, so backslashes are doubled before quotes are
            // escaped; the IDs go in as number literals, e.g. initialize('repo', 42, 3, 7).
            sb.AppendFormat("waWindow.{0}.initialize('{1}', {2}, {3}, {4});\n",
                            this.ClientID, RepositoryName.Replace(@"\", @"\\").Replace("'", "\\'"), this.DocID, this.PageID, this.SNoteID);
            // Makes the object reachable as a global named by ClientID, in addition to waWindow.
            sb.AppendFormat("window['{0}'] = waWindow.{0};\n", this.ClientID);

            if (ClientOnInitialize.Length > 0)
            {
                sb.Append(ClientOnInitialize);
            }
            sb.Append("}");
            sb.Append("dojo.addOnLoad(Initialize_" + this.ClientID + ");");
            return sb.ToString();
        }

        protected void LoadCallbackFunc()
        {
            if (m_callbackFunc == null)
            {
                // Passes this and all arguments on to the prototype's callback_bridgeFunc.
                m_callbackFunc = "LF.SNHistoryGrid.prototype.callback_bridgeFunc.apply(this, arguments);";
            }
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }
        

        protected override void RenderContents(HtmlTextWriter output)
        {
            // The literal's text is set here, before the children render below, so the new text is
            // what gets written; StickyNoteHistory.js is loaded after dojo.js.
            if (AutoLoadJavascript)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendFormat("<script type='text/javascript' src='{0}dojo/dojo.js' djConfig='parseOnLoad: true'></script>", JavascriptSource);
                sb.AppendFormat("<script type='text/javascript' src='{0}comp/StickyNoteHistory.js'></script>", JavascriptSource);
                m_scriptLoader.Text = sb.ToString();
            }
            else
            {
                m_scriptLoader.Text = "";
            }

            // Every render registers under the same type and key, so repeated registrations for
            // one instance are ignored.
            ClientScriptManager cs = Page.ClientScript;
            string initScript = GetInitializeScript();
            cs.RegisterStartupScript(this.GetType(), this.ClientID + "Initialize", initScript, true);

            // The size is copied to the inner div before the children are written.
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
