using System;
using System.ComponentModel;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace Obnevio.WebAccess.Common.Controls.Metadata
{
    /// <summary>
    /// Summary description for JournalControl.
    /// </summary>
	[ DefaultProperty( "Text" ),
	ToolboxData( "<{0}:JournalControl runat=server></{0}:JournalControl>" )]
    public class JournalControl : WebControl, INamingContainer
    {
        #region public bool AutoLoadJavascript = true;

        /// <summary>
        /// Load required javascript as soon as possible.
        /// Default = true
        /// </summary>
        [Bindable(true)]
        [DefaultValue(true)]
        [Category("Data")]
        [Localizable(true)]
        public bool AutoLoadJavascript
        {
            get
            {
                // When nothing is stored, this returns true, which matches the DefaultValue
                // attribute.
                if (null == ViewState["SelfLoadJavascript"])
                    return true;
                else
                    return (bool)ViewState["SelfLoadJavascript"];
            }

            set
            {
                ViewState["SelfLoadJavascript"] = value;
            }
        }
		#endregion

        #region public string JavascriptSource {get;set;}

        /// <summary>
        /// Control javascript source folder
        /// "js-src" when not set
        /// </summary>
        [Bindable(true)]
        [DefaultValue("js-src")]
        [Category("Data")]
        [Localizable(true)]
        public string JavascriptSource
        {
            get
            {
                // Only null falls back to "js-src". A stored empty string is returned as is, which
                // makes OnLoad build script paths relative to the page.
                string value = (string)ViewState["JavascriptSource"];
                if (value != null)
                    return value;
                else
                    return "js-src";
            }
            set
            {
                ViewState["JavascriptSource"] = value;
            }
        }
		#endregion

        #region public string ClientOnInitialize {get;set;}
        /// <summary>
        /// Javascript to execute after all control initialization is done.
        /// It is appended to the body of the generated initialization function.
        /// </summary>
        [Bindable(true)]
        [DefaultValue("")]
        [Category("Behavior")]
        [Localizable(true)]
        public string ClientOnInitialize
        {
            get
            {
                string value = (string)ViewState["ClientOnInitialize"];
                if (value != null)
                    return value;
                else
                    return "";
            }

            set
            {
                ViewState["ClientOnInitialize"] = value;
            }
        }
		#endregion

        /// <summary>
        /// Public constructor
        /// </summary>
        public JournalControl()
        {
            m_containerDiv = new Panel();
            // The control is an INamingContainer, so the panel's ClientID is prefixed with this
            // control's ClientID. Several journals on one page therefore never share a container
            // id.
            m_containerDiv.ID = "container";
            Controls.Add(m_containerDiv);

            m_scriptLoader = new LiteralControl();
            Controls.Add(m_scriptLoader);
        }

        /// <summary>
        /// Emmit inital javascript for control initialization
        /// Control object is saved to global variable to be accessible by all componnents.
        /// </summary>
        public string GetInitializeScript()
        {
            // Builds a function named Initialize_<ClientID> that stores the client object in
            // waWindow.<ClientID> and runs on dojo load. The create call comes first, so
            // ClientOnInitialize code can already use that object.
            StringBuilder script = new StringBuilder();

            // Create script instance
            script.Append("function Initialize_" + ClientID + "() {");
            script.AppendFormat("waWindow.{0} = new LF.Journal(dojo.byId('{1}'), false, 'Assets/images/loading.gif');", ClientID, m_containerDiv.ClientID);

            //user supplied code, see ClientOnInitialize
            if (ClientOnInitialize.Length > 0)
            {
                // This text goes into the function body verbatim, so it must be complete script
                // statements.
                script.Append(ClientOnInitialize);
            }
            script.Append("}");

            // Register script for initialization
            script.Append("dojo.addOnLoad(Initialize_" + ClientID + ");");

            return script.ToString();

        }

        /// <summary>
        /// Default Javascript callback function provided to all tools.
        /// This code bridge the control with the toolbar object.
        /// </summary>
        protected void LoadCallbackFunc()
        {
            // A callback that is already assigned is left untouched.
            if (m_callbackFunc == null)
            {
                m_callbackFunc = @"QuickBar.prototype.callback_bridgeFunc.apply(this, arguments);";
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Load required javascript as soon as possible
            if (AutoLoadJavascript)
            {
                StringBuilder scriptSrcToLoad = new StringBuilder();
                // Adds a trailing slash only when one is missing. For example, "js-src" becomes
                // "js-src/" and "lib/" stays "lib/". An empty value stays empty, giving
                // "dojo/dojo.js".
                string scriptFolder = (JavascriptSource.Length == 0 || JavascriptSource.EndsWith("/")) ? JavascriptSource : JavascriptSource + "/";
                // dojo.js is emitted before wa90.js, and both come before the startup script. The
                // init script calls dojo.addOnLoad and LF.Journal, so both must be loaded by then.
                scriptSrcToLoad.AppendFormat("<script type='text/javascript' src='{0}dojo/dojo.js' djConfig='parseOnLoad: true'></script>", scriptFolder);                
				scriptSrcToLoad.AppendFormat("<script type='text/javascript' src='{0}comp/wa90.js'></script>", scriptFolder);
                m_scriptLoader.Text = scriptSrcToLoad.ToString();
            }
            else
            {
                // With auto-loading off, the page itself must load dojo and the component script
                // before the startup script runs.
                m_scriptLoader.Text = "";
            }

            // Add startup script to initialize the journal control
            ClientScriptManager scriptManager = this.Page.ClientScript;
            string clientScript = GetInitializeScript();
            // The key is per instance, so two journals each get their own initialize function.
            scriptManager.RegisterStartupScript(this.GetType(), this.ClientID + "Initialize", clientScript, true);
        }

        protected override void RenderContents(HtmlTextWriter output)
        {
            // The size is copied at render time, so Width and Height set after Load still reach
            // the inner panel.
            m_containerDiv.Height = Height;
            m_containerDiv.Width = Width;
            // Render control contents
            foreach (Control c in Controls)
                c.RenderControl(output);
        }

        /// <summary>
        /// Container for the journal DOM nodes
        /// </summary>
        protected Panel m_containerDiv;

        /// <summary>
        /// Control class initialization script
        /// </summary>
        protected LiteralControl m_scriptLoader;

        /// <summary>
        /// Javascript callback function used by tool items
        /// </summary>
        protected string m_callbackFunc;

        protected string m_attributeName;
    }
}
