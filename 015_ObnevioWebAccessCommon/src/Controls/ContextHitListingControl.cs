/*
 * Renders a sized container panel and, when AutoLoadJavascript is on, script tags that load dojo
 * and wa90.js from JavascriptSource. It also registers a startup script that builds a client-side
 * LF.ContextHitGrid in that panel once dojo has loaded. Settings live in ViewState, so they
 * survive postbacks. OnLoad both fills the script loader and registers the script, so property
 * values set after Load never reach the client. ClientID serves as the JavaScript name prefix, so
 * each instance gets its own Initialize_ function and its own waWindow member.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obnevio.WebAccess.Common.Controls
{
    [ToolboxData("<{0}:ContextHitListingControl runat=server></{0}:ContextHitListingControl>"), DefaultProperty("Text")]
	public class ContextHitListingControl : WebControl, INamingContainer
	{	
		/// <summary>
		/// Panel the grid is drawn into; the startup script finds it by its ClientID through
		/// dojo.byId.
		/// </summary>
		protected Panel m_containerDiv;
		/// <summary>
		/// Receives the script tags written in OnLoad; it is rendered after the panel.
		/// </summary>
		protected LiteralControl m_scriptLoader;
		/// <summary>
		/// Client callback body; it stays null until LoadCallbackFunc fills in the default, and a
		/// value set before then is kept.
		/// </summary>
		protected string m_callbackFunc = null;

		#region Properties
		[Bindable(true), Category("Appearance"), DefaultValue(""), Localizable(true)]
		public string EntryID
		{
			get
			{
				string s = (string)ViewState["EntryID"];
				// An unset EntryID means "0", which ToScriptValue emits as the number literal 0.
				return s == null ? "0" : s;
			}
			set
			{
				ViewState["EntryID"] = value;
			}
		}

		[Bindable(true),Category("Appearance"),DefaultValue(""), Localizable(true)]
		public string RepositoryName
		{
			get
			{
				string s = (string)ViewState["RepositoryName"];
				return s == null ? String.Empty : s;
			}
			set
			{
				ViewState["RepositoryName"] = value;
			}
		}

		[Bindable(true), Category("Appearance"), DefaultValue(""), Localizable(true)]
		public string SearchString
		{
			get
			{
				string s = (string)ViewState["SearchString"];
				return s == null ? String.Empty : s;
			}
			set
			{
				ViewState["SearchString"] = value;
			}
		}

		[Bindable(true),Category("Appearance"),DefaultValue(""), Localizable(true)]
		public string IconPath
		{
			get
			{
				string s = (string)ViewState["IconPath"];
				return s == null ? String.Empty : s;
			}
			set
			{
				ViewState["IconPath"] = value;
			}
		}

		[Bindable(true), Category("Data"), DefaultValue(true), Localizable(true)]
		public bool AutoLoadJavascript
		{
			get
			{
				// Stored under the key SelfLoadJavascript; defaults to true when unset.
				return ViewState["SelfLoadJavascript"] == null ? true : (bool)ViewState["SelfLoadJavascript"];
			}
			set
			{
				ViewState["SelfLoadJavascript"] = value;
			}
		}

		[Bindable(true), Category("Data"), DefaultValue("js-src/"), Localizable(true)]
		public string JavascriptSource
		{
			get
			{
				string s = (string)ViewState["JavascriptSource"];
				// Used as a raw prefix, so it needs its own trailing slash: "js-src/" yields
				// "js-src/dojo/dojo.js".
				return s == null ? "js-src/" : s;
			}
			set
			{
				ViewState["JavascriptSource"] = value;
			}
		}

		[Bindable(true), Category("Behavior"), DefaultValue(false), Localizable(true)]
		public bool AutoRunSearch
		{
			get
			{
				return ViewState["AutoRunSearch"] == null ? false : (bool)ViewState["AutoRunSearch"];
			}
			set
			{
				ViewState["AutoRunSearch"] = value;
			}
		}

		[Bindable(true), Category("Behavior"), DefaultValue(""), Localizable(true)]
		public string ClientOnInitialize
		{
			get
			{
				string s = (string)ViewState["ClientOnInitialize"];
				return s == null ? "" : s;
			}
			set
			{
				ViewState["ClientOnInitialize"] = value;
			}
		}
		#endregion

		#region Constructor
        /// <summary>
        /// Children are added in this order, so RenderContents writes the panel first and the
        /// script tags second.
        /// </summary>
        public ContextHitListingControl()
        {
            this.m_containerDiv = new Panel();
            this.m_containerDiv.ID = "container";
            this.Controls.Add(m_containerDiv);

            this.m_scriptLoader = new LiteralControl();
            this.Controls.Add(m_scriptLoader);           
        }
        #endregion

		/// <summary>
		/// Builds one function, Initialize_&lt;ClientID&gt;, which creates the grid, initializes it
		/// with the entry and repository, optionally runs the search, then runs ClientOnInitialize;
		/// dojo.addOnLoad defers the call until dojo is ready.
		/// </summary>
		public string GetInitializeScript()
		{
			LoadCallbackFunc();

			StringBuilder s = new StringBuilder();
			s.Append("function Initialize_" + this.ClientID + "() {");
			// The callback passes its own this and arguments on to the grid prototype's bridge
			// function.
			s.Append("var "+this.ClientID+"_callbackFunc = function(args, callbackReturn, context, callbackError) { " + m_callbackFunc + " };");

			s.AppendFormat("waWindow.{0} = new LF.ContextHitGrid('{0}_grid', dojo.byId('{1}'), '{2}', {0}_callbackFunc);",
				this.ClientID,
				this.m_containerDiv.ClientID,
				HttpUtility.JavaScriptStringEncode(this.IconPath));

			// EntryID "42" is written as 42, while "abc" is written as 'abc'.
			s.AppendFormat("{0}.initialize({1}, '{2}');",
				this.ClientID,
				ToScriptValue(this.EntryID),
				HttpUtility.JavaScriptStringEncode(this.RepositoryName));
			
			

			if(this.AutoRunSearch)
			{
				s.AppendFormat("{0}.RunSearch(\"{1}\");",
					this.ClientID,
					HttpUtility.JavaScriptStringEncode(this.SearchString));
			}


			// ClientOnInitialize is raw script pasted last into the function body, so it runs
			// after initialize and any search.
			if (this.ClientOnInitialize.Length > 0)
				s.Append(this.ClientOnInitialize);

			s.Append("}");
			s.Append("dojo.addOnLoad(Initialize_" + this.ClientID + ");");

			return s.ToString();
		}

		protected void LoadCallbackFunc()
		{
			if (m_callbackFunc == null)
			{
				m_callbackFunc = "LF.ContextHitGrid.prototype.callback_bridgeFunc.apply(this, arguments);";
			}
		}

		/// <summary>
		/// Emits integers as invariant-culture number literals and anything else as an encoded
		/// quoted string; NumberStyles.Integer allows surrounding spaces and a sign, so " -7 "
		/// gives -7 and "" gives ''.
		/// </summary>
		private static string ToScriptValue(string value)
		{
			long n;
			if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
				return n.ToString(CultureInfo.InvariantCulture);
			return "'" + HttpUtility.JavaScriptStringEncode(value) + "'";
		}

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad (e);

			if (this.AutoLoadJavascript)
			{
				StringBuilder jsLoader = new StringBuilder();
				jsLoader.AppendFormat("<script type='text/javascript' src='{0}dojo/dojo.js' djConfig='parseOnLoad: true'></script>" , this.JavascriptSource);
				jsLoader.AppendFormat("<script type='text/javascript' src='{0}comp/wa90.js'></script>" , this.JavascriptSource);				
				m_scriptLoader.Text = jsLoader.ToString();
			}
			else
			{
				// With loading off, the page has to supply dojo and wa90.js itself.
				m_scriptLoader.Text = "";
			}

			ClientScriptManager cs = this.Page.ClientScript;
			string js = GetInitializeScript();
			// The key combines type and ClientID, so each instance registers one block; true makes
			// the manager add the script tags.
			cs.RegisterStartupScript(this.GetType(), this.ClientID + "Initialize", js, true);
		}

		protected override void RenderContents(HtmlTextWriter output)
		{
			// Copies the control's size onto the panel, the element the grid is actually built in.
			if(this.Height != null) this.m_containerDiv.Height = this.Height;
			if(this.Width != null) this.m_containerDiv.Width = this.Width;

			foreach(Control c in this.Controls)
			{				
				c.RenderControl(output);
			}
		}
	}
}
