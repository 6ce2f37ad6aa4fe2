/*
 * A server control that renders a full-width container div, optionally with dojo and wa90.js
 * script tags, and registers a startup script that builds a client-side LF.SearchResultGrid in
 * that div. Its settings are kept in ViewState with defaults. The exception is the image callback,
 * which is held in a field and built from IconPath on first read. On load the grid is
 * preinitialized with the callback, then initialized. If AutoRunSearch is set, it is also given
 * the escaped search string and repository name. RenderContents copies Height and Width onto the
 * div before rendering.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obnevio.WebAccess.Common.Controls{
	[DefaultProperty("Text"), ToolboxData("<{0}:SearchResultListingControl runat=server></{0}:SearchResultListingControl>")]
	public class SearchResultListingControl : WebControl, INamingContainer
	{
		[Category("Appearance"),Bindable(true),DefaultValue(""),Localizable(true)]
		public string RepositoryName{
			get{
				string retval = (string)ViewState["RepositoryName"];
				if( retval != null )
					return retval;
				return String.Empty;
			}
			set{ ViewState["RepositoryName"] = value; }
		}

		[Category("Appearance"),Bindable(true),DefaultValue(""),Localizable(true)]
		public string SearchString{
			get{
				string retval = (string)ViewState["SearchString"];
				if( retval != null )
					return retval;
				return String.Empty;
			}
			set{ ViewState["SearchString"] = value; }
		}
		
		[Category("Appearance"),Bindable(true),DefaultValue(""),Localizable(true)]
		public string IconPath{
			get{
				string retval = (string)ViewState["IconPath"];
				if( retval != null )
					return retval;
				return String.Empty;
			}
			set{ ViewState["IconPath"] = value; }
		}

		[Category("Data"),Bindable(true),DefaultValue(true),Localizable(true)]
		public bool AutoLoadJavascript{
			get{
				return (ViewState["SelfLoadJavascript"] != null) ? (bool)ViewState["SelfLoadJavascript"] : true;
			}
			set{ ViewState["SelfLoadJavascript"] = value; }
		}

		[Category("Data"),Bindable(true),DefaultValue("js-src/"),Localizable(true)]
		public string JavascriptSource{
			get{
				string retval = (string)ViewState["JavascriptSource"];
				if( retval != null )
					return retval;
				return "js-src/";
			}
			set{ ViewState["JavascriptSource"] = value; }
		}
		
		protected Panel m_containerDiv;
		protected LiteralControl m_scriptLoader;
		protected string m_callbackFunc;

		public SearchResultListingControl() : base()
		{
			m_containerDiv = new Panel();
			m_containerDiv.ID = "container";
			// Makes the grid's div span the parent's width; RenderContents replaces this only when
			// Width is set.
			m_containerDiv.Style["width"] = "100%";//div fill parent width
		
			Controls.Add(m_containerDiv);

			m_scriptLoader = new LiteralControl();
			Controls.Add(m_scriptLoader);
		}

		[Category("Behavior"),Bindable(true),DefaultValue(false),Localizable(true)]
		public bool AutoRunSearch{
			get{
				// Unset means false, so set_search is emitted only when this is enabled.
				return (ViewState["AutoRunSearch"] != null) ? (bool)ViewState["AutoRunSearch"] : false;
			}
			set{ ViewState["AutoRunSearch"] = value; }
		}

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
	
		public string ImageCallback
		{
			get
			{
				// Built lazily when null or empty, so assigning an empty string brings back the
				// default. With IconPath img/, the result is function(img){ return 'img/' + img;
				// }, and doc.png maps to img/doc.png. The field is not in ViewState, so it is
				// rebuilt on each request.
				if(string.IsNullOrEmpty(m_imgCallback))
				{
					m_imgCallback = "function(img){ return '" + this.IconPath + "' + img; }";
				}
				return m_imgCallback;
			}
			set
			{
				m_imgCallback = value;
			}
		}

		string m_imgCallback;


		public string GetInitializeScript(){
			LoadCallbackFunc();
			
			StringBuilder initScript = new StringBuilder();

			initScript.Append("function Initialize_" + this.ClientID + "() {");
			initScript.Append("var " + this.ClientID + "_callbackFunc = function(args, callbackReturn, context, callbackError) { " + m_callbackFunc + " };");
			// ImageCallback is inserted unquoted as a JavaScript expression. preinitialize and
			// initialize are called through the bare ClientID name right after the grid is stored
			// on waWindow.
			initScript.AppendFormat("waWindow.{0} = new LF.SearchResultGrid();{0}.preinitialize('{0}', dojo.byId('{1}'), {2}, {0}_callbackFunc);", new object[]{ this.ClientID, this.m_containerDiv.ClientID, this.ImageCallback  } );
			initScript.AppendFormat("{0}.initialize(null, null, document.body);", new object[]{ this.ClientID } );

			if(this.AutoRunSearch)
			{
				initScript.AppendFormat("{0}.set_search(\"{1}\", \"{2}\");", new object[] { this.ClientID, this.SearchString.Replace(@"\", @"\\").Replace(@"""", @"\""").Replace("\r", @"\r").Replace("\n", @"\n").Replace("\u2028", @"\u2028").Replace("\u2029", @"\u2029").Replace("<", @"\u003c"), this.RepositoryName.Replace(@"\", @"\\").Replace("\"", "\\\"").Replace("\r", @"\r").Replace("\n", @"\n").Replace("\u2028", @"\u2028").Replace("\u2029", @"\u2029").Replace("<", @"\u003c") });
			}

			if(this.ClientOnInitialize.Length > 0)
			{
				// Appended directly after the previous statement with no separator, inside the
				// init function.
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
				m_callbackFunc = "LF.SearchResultGrid.prototype.callback_bridgeFunc.apply(this, arguments);";
			}
		}

		protected override void OnLoad(EventArgs e){
			base.OnLoad(e);
			
			if( this.AutoLoadJavascript )
			{
				StringBuilder docReadyScript = new StringBuilder();
				// JavascriptSource is prefixed as is: js-src/ gives js-src/dojo/dojo.js and
				// js-src/comp/wa90.js.
				docReadyScript.AppendFormat("<script type='text/javascript' src='{0}dojo/dojo.js' djConfig='parseOnLoad: true'></script>", this.JavascriptSource);
				docReadyScript.AppendFormat("<script type='text/javascript' src='{0}comp/wa90.js'></script>", this.JavascriptSource); 
			
				m_scriptLoader.Text = docReadyScript.ToString();
			}
			else
			{
				m_scriptLoader.Text = "";
			}

			ClientScriptManager cs = Page.ClientScript;
			string initScript = this.GetInitializeScript();

			// Keyed by control type and ClientID, so each instance registers its script once per
			// page; true wraps it in script tags.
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
