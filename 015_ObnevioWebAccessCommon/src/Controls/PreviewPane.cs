/*
 * Renders a sized container panel and a script loader, and registers a startup script that creates
 * a client-side PreviewPane object in that panel. Settings are held in ViewState with fixed
 * fallbacks. The loader and script are prepared in OnLoad through GetInitializeScript and
 * LoadCallbackFunc. On a callback request OnLoad clears the loader and registers nothing.
 * RenderContents sizes the panel and writes the children.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ComponentArt.Web.UI;

namespace Obnevio.WebAccess.Common.Controls
{
    [AspNetHostingPermission(SecurityAction.Demand, Level = AspNetHostingPermissionLevel.Minimal),
    AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    [ToolboxData("<{0}:PreviewPane runat=server></{0}:PreviewPane>")]
    [DefaultProperty("Text")]
    public class PreviewPane : System.Web.UI.WebControls.WebControl, INamingContainer
    {
        protected Panel m_containerDiv;
        protected LiteralControl m_scriptLoader;
        /// <summary>
        /// Callback body; it is null until LoadCallbackFunc fills it.
        /// </summary>
        protected string m_callbackFunc = null;

        [Category("Data"), Localizable(true), Bindable(true), DefaultValue(true)]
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

        /// <summary>
        /// Used as a raw prefix for the dojo and wa90.js paths, so a non-empty value needs a
        /// trailing slash.
        /// </summary>
        [Category("Data"), Localizable(true), Bindable(true), DefaultValue("js-src/")]
        public string JavascriptSource
        {
            get
            {
                String s = (String)ViewState["JavascriptSource"];
                if (s == null)
                    return "js-src/";
                return s;
            }
            set
            {
                ViewState["JavascriptSource"] = value;
            }
        }

        /// <summary>
        /// Inserted raw inside the Initialize function, after the client object is created.
        /// </summary>
        [Category("Behavior"), Localizable(true), Bindable(true), DefaultValue("")]
        public string ClientOnInitialize
        {
            get
            {
                String s = (String)ViewState["ClientOnInitialize"];
                if (s == null)
                    return "";
                return s;
            }
            set
            {
                ViewState["ClientOnInitialize"] = value;
            }
        }

        public PreviewPane()
        {
            m_containerDiv = new Panel();
            m_containerDiv.ID = "container";
            Controls.Add(m_containerDiv);

            m_scriptLoader = new LiteralControl();
            Controls.Add(m_scriptLoader);
        }

        public string GetInitializeScript()
        {
            LoadCallbackFunc();
            StringBuilder script = new StringBuilder();
            script.Append("function Initialize_" + this.ClientID + "() {");

            //create the callback func
            script.Append("var " + this.ClientID + "_callbackFunc = function(args, callbackReturn, context, callbackError) { "
                + m_callbackFunc + " };");

            //create the client side widget object
            script.AppendFormat("waWindow.{0} = new PreviewPane(dojo.byId('{1}'), {0}_callbackFunc);"
                , this.ClientID, m_containerDiv.ClientID);

            if (this.ClientOnInitialize.Length > 0)
                script.Append(this.ClientOnInitialize);

            script.Append("}");
            // During a callback the generated function is invoked at once. On a normal request it
            // is queued with dojo.addOnLoad, so for ClientID Pane1, Initialize_Pane1 runs once
            // dojo reports the page loaded.
            if (Page.IsCallback)
                script.Append("Initialize_" + this.ClientID + "();");
            else
                script.Append("dojo.addOnLoad(Initialize_" + this.ClientID + ");");   //Run dojo.addOnLoad at first load
            return script.ToString();
        }

        /// <summary>
        /// Fills the bridge call once; an existing value, such as one set by a subclass, is kept.
        /// </summary>
        protected void LoadCallbackFunc()
        {
            if (m_callbackFunc == null)
                m_callbackFunc = "waWindow.PreviewPane.prototype.callback_bridgeFunc.apply(this, arguments);";
        }

        /// <summary>
        /// Builds everything at load time, so property changes made later in the request do not
        /// show in the loader or the script.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // On a callback the loader is emptied and OnLoad returns before any script is built or
            // registered.
            if (Page.IsCallback)
            {
                m_scriptLoader.Text = "";
                return;
            }

            string script = GetInitializeScript();

            if (AutoLoadJavascript)
            {
                StringBuilder loadscript = new StringBuilder();
                loadscript.AppendFormat("<script type='text/javascript' src='{0}dojo/dojo.js' djConfig='parseOnLoad: true'></script>"
                                        , JavascriptSource);
                loadscript.AppendFormat("<script type='text/javascript' src='{0}comp/wa90.js'></script>", JavascriptSource);
                
                m_scriptLoader.Text = loadscript.ToString();
            }
            else
                m_scriptLoader.Text = "";

            //Register Startup script
            ClientScriptManager cs = this.Page.ClientScript;
            // Keyed by type and ClientID, so the same control registers once; true adds the script
            // tags.
            cs.RegisterStartupScript(GetType(), this.ClientID + "Initialize", script, true);
        }


        /// <summary>
        /// Copies the control's Height and Width onto the panel at render time, then writes the
        /// panel before the loader.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter output)
        {
            Unit height = this.Height;
            Unit width = this.Width;

            m_containerDiv.Height = height;
            m_containerDiv.Width = width;

            foreach (Control c in this.Controls)
            {
                c.RenderControl(output);
            }
        }
    }
}
