using System;
using System.ComponentModel;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;
using System.Drawing.Design;

namespace Obnevio.WebAccess.Common.Controls.Metadata{
	/// <summary>
	/// Registers a start-up script that creates the client MetadataCoordinator under ClientID, plus
	/// a page-wide templateNameList block; renders no markup.
	/// </summary>
	[DefaultProperty("Text"), ToolboxData("<{0}:MetadataCoordinator runat=server></{0}:MetadataCoordinator>")]
	public class MetadataCoordinator : WebControl, INamingContainer{
		/// <summary>
		/// Should javascript be automatically loaded?
		/// </summary>
		[Category("Data"),Bindable(true),DefaultValue(true),Localizable(true)]
		public bool AutoLoadJavascript{
			get{
				return (ViewState["SelfLoadJavascript"] != null ) ? (bool)ViewState["SelfLoadJavascript"] : true;
			}
			set{
				ViewState["SelfLoadJavascript"] = value;
			}
		}

		/// <summary>
		/// Relative or absolute path to folder for javascript load. 
		/// If changed, must be js-src, or end with eleminating '/' if is directory
		/// </summary>
		[Category("Data"),Bindable(true),DefaultValue("js-src"),Localizable(true)]
		public string JavascriptSource{
			get{
				string retval = (string)ViewState["JavascriptSource"];
				if( retval != null )
					return retval;
				return "js-src";
			}
			set{ ViewState["JavascriptSource"] = value; }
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

		
		public MetadataCoordinator() : base(){}
		
		protected override void OnLoad(EventArgs e){
			base.OnLoad(e);
			AddStartupScript();
		}

		/// <summary>
		/// There are several cases that provide metadata
		/// information to this control. This is the serialized
		/// form that in the end, is the point of this control.
		/// </summary>
		public void AddStartupScript(){
			ClientScriptManager cs = Page.ClientScript;

			JavaScriptSerializer s = new JavaScriptSerializer();
			StringBuilder sb = new StringBuilder();
			
			string funcName = string.Format( "{0}_{1}", "Initialize", this.ClientID );
			// Stays empty, so the generated initializer takes no parameters.
			string shouldPassData = string.Empty;

			sb.AppendFormat(
				"{0} = new Obnevio.MetadataCoordinator('{0}');", this.ClientID);

			if( ClientOnInitialize.Length > 0){
				sb.Append(ClientOnInitialize);
				// A semicolon is added so the next statement stays separate even if the custom
				// script omits one.
				sb.Append(";");
			}

			string innerFunc = sb.ToString();

			string assembledFunc = string.Format( 
				"function {0}({1}) {{ {2} }}", funcName, shouldPassData, innerFunc );

			string onLoadFunc = string.Format(
				"dojo.addOnLoad( {0} );", funcName );

			sb = new StringBuilder();

			sb.AppendLine(assembledFunc);
			sb.AppendLine(onLoadFunc);

			string clientController = sb.ToString();

			cs.RegisterStartupScript(
				this.GetType(), "metadataInit" + this.ClientID,
				clientController, true );

			LFSO91Lib.ILFHasTemplate[] entries = new LFSO91Lib.ILFHasTemplate[]{};

			MetadataWrapper allEntries = new MetadataWrapper(entries);

			string templateNamesArray = "['a','b','c']";
			string scriptText = "templateNameList = {0};"; 

			clientController = string.Format( scriptText, templateNamesArray);

			// Registered under a fixed key, so with several coordinators on a page only the first
			// block is emitted.
			cs.RegisterClientScriptBlock(
				this.GetType(), "templateNameList", clientController, true );
			
			var refs = allEntries.ReferencedEntries;
		}

		public override void RenderBeginTag(HtmlTextWriter writer){}
		public override void RenderEndTag(HtmlTextWriter writer){}

		protected override void RenderContents(HtmlTextWriter output){
		}
	}
}
