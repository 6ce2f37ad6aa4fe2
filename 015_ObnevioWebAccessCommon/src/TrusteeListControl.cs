using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obnevio.WebAccess.Common
{
	/// <summary>
	///		Trustee List control.
	/// </summary>
	[DefaultProperty("Text"), 
		ToolboxData("<{0}:TrusteeListControl runat=server></{0}:TrusteeListControl>")]
	public class TrusteeListControl : System.Web.UI.WebControls.WebControl, INamingContainer
	{
        /// <summary>
        /// Holds the user defined callback/event function.
        /// </summary>
        protected string m_callbackFunc = null;
        /// <summary>
        /// Contains all the HTML that represents the server controls.
        /// </summary>
        protected Panel m_containerDiv;
        /// <summary>
        /// Contains scripts with in-line script tags to load referenced javascript if AutoLoadJavascript is set
        /// </summary>
        protected LiteralControl m_scriptLoader;
        /// <summary>
        /// Path to the trustee icon page
        /// </summary>
        protected static string _iconPath = "../TrusteeIcon.aspx";
        /// <summary>
        /// Gets or sets the name of the repo to search within.
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(""), Localizable(true)]
        public string RepositoryName
        {
            get
            {
                string s = (string)ViewState["RepositoryName"];
                return ((s == null) ? string.Empty : s);
            }
            set
            {
                ViewState["RepositoryName"] = value;
            }
        }

        /// <summary>
        /// Set the root directory of the icon
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(""), Localizable(true)]
        public string IconPath
        {
            get
            {
                string s = (string)ViewState["IconPath"];
                return ((s == null) ? string.Empty : s);
            }
            set
            {
                ViewState["IconPath"] = value;
            }
        }

        /// <summary>
		/// Whether to load the dependent javascript files.
		/// </summary>
		[Bindable(true), Category("Data"), DefaultValue(true), Localizable(true)]
		public bool AutoLoadJavascript
		{
			get
			{
                // Stored under the key "SelfLoadJavascript", not the property name; an unset value
                // means true.
                return (ViewState["SelfLoadJavascript"] == null ? true : (bool)ViewState["SelfLoadJavascript"]);	
			}
			set
			{
				ViewState["SelfLoadJavascript"] = value;	
			}
		}

		/// <summary>
		/// Javacript source directory path.
		/// </summary>
        [Bindable(true), Category("Data"), DefaultValue("js-src/"), Localizable(true)]
		public string JavascriptSource
		{
			get
			{
				string s = (string)ViewState["JavascriptSource"];
				// Defaults to the relative "js-src/" path; a custom value must end with a
				// separator, because file names are appended directly.
				return ((s == null) ? "js-src/" : s);	
			}
			set
			{
				ViewState["JavascriptSource"] = value;
			}
		}

        /// <summary>
        /// Gets or sets client script that runs after the control has been initialized
        /// </summary>
        [Bindable(true), Category("Behavior"), DefaultValue(""), Localizable(true)]
        public string ClientOnInitialize
        {
            get
            {
                string s = (string)ViewState["ClientOnInitialize"];
                return s == null ? "" : (s);
            }
            set
            {
                ViewState["ClientOnInitialize"] = value;
            }
        }

        /// <summary>
        /// Should the items be able to multiple selected
        /// </summary>
        [Bindable(true), Category("Behavior"), DefaultValue(true), Localizable(true)]
        public bool AllowMultiSelect
        {
            get
            {
                object o = ViewState["AllowMultiSelect"];
                return o == null ? true : (bool)o;
            }
            set
            {
                ViewState["AllowMultiSelect"] = value;
            }
        }

        public TrusteeListControl()
        {
            //
            // Setup Output HTML
            //
            m_containerDiv = new Panel();
            m_containerDiv.CssClass = "TrusteeListClass";
            m_containerDiv.ID = "container";
            Controls.Add(m_containerDiv);

            m_scriptLoader = new LiteralControl();
            Controls.Add(m_scriptLoader);
        }

        /// <summary>
        /// Gets the initialize script.
        /// </summary>
        public string GetInitializeScript()
        {
            // Must run before the script is built so the callback body is never empty.
            LoadCallbackFunc();

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("function Initialize_" + this.ClientID + "() {");

            // Build callback/event handler function.
            sb.Append("var " + this.ClientID + "_callbackFunc = function(args, callbackReturn, context, callbackError) { " + m_callbackFunc + " };");

            // Creates a global waWindow.<ClientID> grid; IconPath is inserted into a single-quoted
            // JavaScript literal without escaping, so a quote in it breaks the generated script.
            // RepositoryName has its backslashes and quotes escaped.
            sb.AppendFormat("waWindow.{0} = new LF.TrusteeListGrid('{0}_grid', dojo.byId('{1}'), '{2}', {0}_callbackFunc, {3});",
                this.ClientID, m_containerDiv.ClientID, this.IconPath, this.AllowMultiSelect ? "true" : "false");

            sb.AppendFormat("waWindow.{0}.initialize('{1}');",
                this.ClientID, this.RepositoryName.Replace(@"\", @"\\").Replace("'", "\\'"));

            // Empty by default to avoid unneeded function calls.
            if (this.ClientOnInitialize.Length > 0)
            {
                // Inserted verbatim inside the init function, so it must be complete JavaScript
                // statements.
                sb.Append(this.ClientOnInitialize);
            }

            sb.Append("}");
            // Initialization is deferred until dojo has loaded the page, which requires the dojo
            // script to be present.
            sb.Append("dojo.addOnLoad(Initialize_" + this.ClientID + ");");

            return sb.ToString();
        }

        /// <summary>
        /// Check that the event handler is registered.
        /// </summary>
        protected void LoadCallbackFunc()
        {
            if (m_callbackFunc == null)
            {
                m_callbackFunc = "LF.TrusteeListGrid.prototype.callback_bridgeFunc.apply(this, arguments);";
            }
        }

		/// <summary>
		/// Runs on every request; the script tags and startup script are rebuilt each time from
		/// current ViewState values.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
            const String debugString = ".js";
            const String dojoFileName = "dojo.js";

			base.OnLoad (e);
	
            //
            // Load Javascript files
            //
            if (AutoLoadJavascript)
            {
                System.Text.StringBuilder jsIncludeText = new System.Text.StringBuilder();
                // First load dojo
                jsIncludeText.AppendFormat("<script type='text/javascript' src='{0}dojo/{1}' djConfig='parseOnLoad: true'></script>",
                    this.JavascriptSource, dojoFileName);
                // Load this control
                jsIncludeText.AppendFormat("<script type='text/javascript' src='{0}comp/trusteelistcontrol{1}'></script>",
                    this.JavascriptSource, debugString);

                m_scriptLoader.Text = jsIncludeText.ToString();
            }
            else
            {
                // With auto-loading off, the page must supply dojo and the control script itself,
                // or the startup script fails.
                m_scriptLoader.Text = ""; // It is possible that this causes problems, but assume people that have their own javascript know what they are doing.
            }

            //
            // Load Init script
            //
            ClientScriptManager cs = this.Page.ClientScript;
            string initScript = this.GetInitializeScript();
            // The key includes ClientID so several controls on one page each register their own
            // startup script.
            cs.RegisterStartupScript(this.GetType(), this.ClientID + "Initialize", initScript, true);
		}


        /// <summary>
        /// Render this control to the output parameter specified.
        /// </summary>
        /// <param name="output"> The HTML writer to write out to </param>
		protected override void RenderContents(HtmlTextWriter output)
		{
            // Size is copied onto the inner panel at render time, so changes to Height or Width
            // made up to rendering still apply.
            m_containerDiv.Height = this.Height;

            m_containerDiv.Width = this.Width;

            foreach (Control container in this.Controls)
            {
                container.RenderControl(output);
            }
		}

        /// <summary>
        /// Strips angle brackets and single quotes only; other characters are passed through.
        /// </summary>
        private string sanitizeSearchString(string input)
        {
            return input.Replace("<", "").Replace(">", "").Replace("'", "");
        }

        /// <summary>
        /// System user we should filter out
        /// </summary>
        protected static string[] filteredUsers = { "FTSUSER$", "WFUSER$" };

    }


}
