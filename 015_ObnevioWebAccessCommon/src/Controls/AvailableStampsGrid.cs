/*
 * Hosts a stamp-selection grid that is built in the browser. The constructor adds an empty
 * container panel and a literal for script tags. OnLoad optionally fills the literal with tags for
 * dojo and StampSelector.js, and it registers a startup script that runs after dojo has loaded.
 * That script creates an LF.AvailableStampsGrid over the container, initializes it with the
 * repository name, and exposes it as both waWindow.<ClientID> and window['<ClientID>'].
 * RenderContents sizes the container and writes the children.
 */
using System;
using System.ComponentModel;
using System.Text;
using LFSO91Lib;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Controls
{
    [System.Web.UI.ToolboxData("<{0}:AvailableStampsGrid runat=server></{0}:AvailableStampsGrid>")]
    [System.ComponentModel.DefaultProperty("Text")]
    public class AvailableStampsGrid : System.Web.UI.WebControls.WebControl, System.Web.UI.INamingContainer
    {
        #region member vars

        protected System.Web.UI.WebControls.Panel m_containerDiv;

        protected System.Web.UI.LiteralControl m_scriptLoader;
        /// <summary>
        /// This is the body of the per-instance callback wrapper, and LoadCallbackFunc fills in the
        /// default bridge only while it is still null.
        /// </summary>
        protected string m_callbackFunc;
        #endregion

        #region public properties
        [System.ComponentModel.Localizable(true)]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue("")]
        public string RepositoryName
        {
            // Returns an empty string when unset. GetInitializeScript escapes the value and places
            // it in quotes in the initialize call.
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
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.DefaultValue(true)]
        public bool AutoLoadJavascript
        {
            // The value is read from the ViewState key "SelfLoadJavascript", and when unset it is
            // true.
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
            // OnLoad uses this as a raw prefix, so it needs a trailing slash; the default gives
            // js-src/dojo/dojo.js and js-src/comp/StampSelector.js.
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
            // Appended verbatim at the end of the Initialize function, after initialize and the
            // window alias, so it can refer to either name for the grid.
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

        #region Constructor
        /// <summary>
        /// Children render in the order they are added, so the script-loader output comes after the
        /// container div.
        /// </summary>
        public AvailableStampsGrid()
        {
            m_containerDiv = new System.Web.UI.WebControls.Panel();
            m_containerDiv.ID = "container";
            this.Controls.Add(m_containerDiv);

            m_scriptLoader = new System.Web.UI.LiteralControl();
            this.Controls.Add(m_scriptLoader);

        }

        #endregion

        #region methods

        /// <summary>
        /// Most statements in the generated script end with a line break, giving one statement per
        /// line. ClientID names the function, the wrapper variable and the stored grid, which keeps
        /// instances apart; the function itself runs through dojo.addOnLoad.
        /// </summary>
        public string GetInitializeScript()
        {
            LoadCallbackFunc();
            System.Text.StringBuilder script = new System.Text.StringBuilder();

            script.AppendLine("function Initialize_" + this.ClientID + "() {");
            script.AppendLine("var " + this.ClientID + "_callbackFunc = function(args, callbackReturn, context, callbackError) { " + m_callbackFunc + " };");

            // The grid receives the id '<ClientID>_grid', the container element, an empty string
            // as its third argument, and the wrapper.
            script.AppendFormat("waWindow.{0} = new LF.AvailableStampsGrid('{0}_grid', dojo.byId('{1}'), '', {0}_callbackFunc);\n", this.ClientID, m_containerDiv.ClientID);
            // RepositoryName is placed inside single quotes, so its backslashes and quotes are
            // escaped.
            script.AppendFormat("waWindow.{0}.initialize('{1}');\n", this.ClientID, RepositoryName.Replace(@"\", @"\\").Replace("'", "\\'"));
            // Also publishes the grid as a global named by ClientID, so page script can reach it
            // without going through waWindow.
            script.AppendFormat("window['{0}'] = waWindow.{0};\n", this.ClientID);
            if (ClientOnInitialize.Length > 0)
            {
                script.Append(ClientOnInitialize);
            }
           
            script.Append("}");
            script.Append("dojo.addOnLoad(Initialize_" + this.ClientID + ");");

            return script.ToString();

        }


        protected void LoadCallbackFunc()
        {
            // format is designed so each control in page gets called back to use separate js_instance w/ non-colliding ctx
            if (m_callbackFunc == null)
            {
                // The default bridge forwards the wrapper's this and arguments to
                // LF.AvailableStampsGrid.prototype.callback_bridgeFunc.
                m_callbackFunc = "LF.AvailableStampsGrid.prototype.callback_bridgeFunc.apply(this, arguments);";
            }

        }

        #endregion


        #region renders, load, init
        /// <summary>
        /// On every request this sets the loader markup according to AutoLoadJavascript, then
        /// registers the init script.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            string jsExt = ".js";
            string dojoExt = "dojo.js";
            
            base.OnLoad(e);

            if (AutoLoadJavascript)
            {
                System.Text.StringBuilder tmp = new System.Text.StringBuilder();

                tmp.AppendFormat("<script type='text/javascript' src='{0}dojo/{1}' djConfig='parseOnLoad: true'></script>", JavascriptSource, dojoExt);
                tmp.AppendFormat("<script type='text/javascript' src='{0}comp/StampSelector{1}'></script>", JavascriptSource, jsExt);
                this.m_scriptLoader.Text = tmp.ToString();
            }
            else
            {
                this.m_scriptLoader.Text = "";
            }

            // Register WA client script block
            System.Web.UI.ClientScriptManager cs = Page.ClientScript;
            string scriptText = GetInitializeScript();
            // The script is keyed by ClientID plus "Initialize", and passing true wraps it in
            // script tags; a repeat registration under the same key is ignored.
            cs.RegisterStartupScript(this.GetType(), this.ClientID + "Initialize", scriptText, true);
        }

        /// <summary>
        /// Sizes the container to the control's Height and Width, then renders each child in
        /// Controls order.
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
