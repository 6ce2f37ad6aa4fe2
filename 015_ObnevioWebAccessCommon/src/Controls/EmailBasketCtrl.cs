/*
 * A server control that renders a container div, optionally with tags that load dojo and the email
 * basket script, and registers a startup script that builds a client-side LF.EmailBasketGrid
 * inside that div. Its settings live in ViewState and fall back to defaults when unset. OnLoad
 * fills the script-tag literal, then registers the script from GetInitializeScript, which first
 * calls LoadCallbackFunc. RenderContents copies Height and Width onto the div and then renders the
 * div and the literal.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obnevio.WebAccess.Common.Controls{
	[DefaultProperty("Text"), ToolboxData("<{0}:EmailBasketCtrl runat=server></{0}:EmailBasketCtrl>")]
	public class EmailBasketCtrl : WebControl, INamingContainer
	{
		/// <summary>
		/// Set the repository name for this control
		/// </summary>
		[Category("Appearance"),Bindable(true),DefaultValue(""),Localizable(true)]
		public string RepositoryName{
			get 
			{
				// Unset gives an empty string rather than null, so GetInitializeScript can call
				// Replace on it without a null check.
				string retval = (string)ViewState["RepositoryName"];
				if( retval != null )
					return retval;
				return String.Empty;
			}
			set 
			{ 
				ViewState["RepositoryName"] = value; 
			}
		}

		/// <summary>
		/// Should javascript be automatically loaded?
		/// </summary>
		[Category("Data"),Bindable(true),DefaultValue(true),Localizable(true)]
		public bool AutoLoadJavascript{
			get
			{
				// Stored under the key SelfLoadJavascript, not the property name; unset means
				// true, so script tags are emitted unless this is set to false.
				return (ViewState["SelfLoadJavascript"] != null ) ? (bool)ViewState["SelfLoadJavascript"] : true;
			}
			set
			{
				ViewState["SelfLoadJavascript"] = value;
			}
		}
		/// <summary>
		/// Client script to execute after this control is initialized
		/// </summary>
		[Category("Behavior"),Bindable(true),DefaultValue(""),Localizable(true)]
		public string ClientOnInitialize{
			get{
				string retval = (string)ViewState["ClientOnInitialize"];
				if( retval != null )
					return retval;
				return "";
			}
			set{ ViewState["ClientOnInitialize"] = value; }
		}

		/// <summary>
		/// Relative or absolute path to folder for javascript load. 
		/// If changed, must be js-src, or end with eleminating '/' if is directory
		/// </summary>
		[Category("Data"),Bindable(true),DefaultValue("js-src/"),Localizable(true)]
		public string JavascriptSource{
			get{
				string retval = (string)ViewState["JavascriptSource"];
				if( retval != null )
					return retval;
				// The value is joined directly in front of dojo/dojo.js and comp/EmailBasket.js,
				// so a folder needs its trailing slash: js-src/ gives js-src/dojo/dojo.js.
				return "js-src/";
			}
			set{ ViewState["JavascriptSource"] = value; }
		}
		
		protected Panel m_containerDiv;
		protected LiteralControl m_scriptLoader;
		protected string m_callbackFunc;

		/// <summary>
		/// The container div is added before the literal, so it is rendered before the script tags.
		/// </summary>
		public EmailBasketCtrl() : base()
		{
			this.m_containerDiv = new Panel();
			m_containerDiv.ID = "container";
			this.Controls.Add(m_containerDiv);

			m_scriptLoader = new LiteralControl();
			this.Controls.Add(m_scriptLoader);
		}

		public string GetInitializeScript()
		{
			// Sets the default callback body if none is set yet, so the callback function built
			// below always has a body.
			LoadCallbackFunc();

			StringBuilder initScript = new StringBuilder();
			
			initScript.AppendLine("function Initialize_" + this.ClientID + "() {");
			initScript.AppendLine("var " + this.ClientID + "_callbackFunc = function(args, callbackReturn, context, callbackError) { " + this.m_callbackFunc + " };");
			// The grid gets the id ClientID_grid, is bound to the container div's element, and is
			// stored on waWindow under ClientID.
			initScript.AppendFormat("waWindow.{0} = new LF.EmailBasketGrid('{0}_grid', dojo.byId('{1}'), '', {0}_callbackFunc);\n", new object[]{ this.ClientID, this.m_containerDiv.ClientID } );
			// Backslashes are doubled before quotes are escaped, so the added backslashes are not
			// doubled again; O'Brien\Repo becomes O\'Brien\\Repo in the single-quoted literal.
			initScript.AppendFormat("waWindow.{0}.initialize('{1}');\n", new object[]{ this.ClientID, this.RepositoryName.Replace(@"\", @"\\").Replace("'", "\\'") } );
			initScript.AppendFormat("window['{0}'] = waWindow.{0};\n", new object[]{ this.ClientID } );	
			
			// Appended as raw script inside the init function, after the grid exists on both
			// waWindow and window.
			if(this.ClientOnInitialize.Length > 0)
			{
				initScript.Append(this.ClientOnInitialize);
			}
			
			initScript.Append("}");

			initScript.Append("dojo.addOnLoad(Initialize_" + this.ClientID + ");");
			return initScript.ToString();
		}
		
		protected void LoadCallbackFunc()
		{
			if( m_callbackFunc == null )
			{
				m_callbackFunc = "LF.EmailBasketGrid.prototype.callback_bridgeFunc.apply(this, arguments);";
			}
		}

		protected override void OnLoad(EventArgs e){
			base.OnLoad(e);

			if( this.AutoLoadJavascript )
			{
				string minifier = ".js";
				string dojoFileName = "dojo.js";
				StringBuilder docReadyScript = new StringBuilder();
				
				docReadyScript.AppendFormat("<script type='text/javascript' src='{0}dojo/{1}' djConfig='parseOnLoad: true'></script>", this.JavascriptSource, dojoFileName);
				docReadyScript.AppendFormat("<script type='text/javascript' src='{0}comp/EmailBasket{1}'></script>", this.JavascriptSource, minifier); 
			
				this.m_scriptLoader.Text = docReadyScript.ToString();
			}
			else
			{
				this.m_scriptLoader.Text = "";
			}

			ClientScriptManager cs = Page.ClientScript;
			string initScript = this.GetInitializeScript();
			cs.RegisterStartupScript(this.GetType(), this.ClientID + "Initialize", initScript, true);		
		}
		
		protected override void RenderContents(HtmlTextWriter output){
			if( this.Height != Unit.Empty)
				this.m_containerDiv.Height = this.Height;
			if( this.Width != Unit.Empty)
				this.m_containerDiv.Width = this.Width;
			foreach( Control ctrl in this.Controls )
			{
				ctrl.RenderControl(output);
			}
		}
	}
}
