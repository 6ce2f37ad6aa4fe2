using System;

using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Obnevio.WebAccess.Resources;

using Obnevio.WebAccess.Common.Controls;

namespace Obnevio.WebAccess.Common.Controls.Metadata{
	/// <summary>
	/// Wraps the entry field area, and the template dropdown. This is analogous
	/// to the JsFldNavigate class. This handles the peculiarities of entry
	/// objects, while the component of this control handles JS stuff, and linkage
	/// to client and between panels.
	/// </summary>
	[ToolboxData("<{0}:FieldControl runat=server></{0}:FieldControl>")]
	public class FieldControl : WebControl, INamingContainer{
		private Panel _containerPanel;
		private DropDownList _templateListing;
		/// <summary>
		/// Kept hidden with display:none; its client ID is passed to the client control as the last
		/// constructor argument.
		/// </summary>
		private DropDownList _fakeTemplateListing;
		private Panel _templateFieldsArea;
		private Panel _supplementalFieldsArea;
		private HyperLink _selectFieldLink;
		private HtmlImage _loadingIndicator;
		private bool _isNewDoc;

		private string containerPanelId{
			get{ return _containerPanel.ClientID; }
		}
		
		private string templateSelectorId{
			get{ return _templateListing.ClientID; }
		}
		private string fakeTemplateSelectorId{
			get{ return _fakeTemplateListing.ClientID; }
		}
		
		private string loadingIndicatorId{
			get{ return _loadingIndicator.ClientID; }
		}
		
		private string fieldAreaId{
			get{ return _templateFieldsArea.ClientID; }
		}
		
		private string suppFieldsAreaId{
			get{ return _supplementalFieldsArea.ClientID; }
		}
		
		private string selectLinkId{
			get{ return _selectFieldLink.ClientID; }
		}
		
		private string m_arHandler = "";

		private string _imagePath = "Assets/images";
		
		public FieldControl()
		{
			_isNewDoc = false;

			_containerPanel = new Panel();
			Controls.Add( _containerPanel );
			
			HtmlGenericControl container = new HtmlGenericControl( "div" );
			container.Attributes["class"] = "SectionTitle";
			_containerPanel.Controls.Add( container );
			
			HtmlGenericControl templateTitle = new HtmlGenericControl( "div" );
			templateTitle.InnerText = StringTable.GetString("TEMPLATE_PROMPT");
			templateTitle.Attributes["class"] = "TemplateTitle";
			container.Controls.Add( templateTitle );
			
			_templateListing = new DropDownList();
			_templateListing.ID = "templateListing";
			container.Controls.Add( _templateListing );

			//This is a hack
			_fakeTemplateListing = new DropDownList();
			_fakeTemplateListing.ID = "fakeTemplateListing";
			_fakeTemplateListing.Style.Add(HtmlTextWriterStyle.Display, "none");
			container.Controls.Add( _fakeTemplateListing );
			
			_loadingIndicator = new HtmlImage();
			// Absolutely positioned over the section title area at a fixed offset, above other
			// content by z-index.
			_loadingIndicator.Style["position"] = "absolute";
			_loadingIndicator.Style["top"] = "32px";
			_loadingIndicator.Style["left"] = "3px";
			_loadingIndicator.Style["z-index"] = "10";

			container.Controls.Add( _loadingIndicator );
			
			_templateFieldsArea = new Panel();
			_templateFieldsArea.ID = "templateFieldsArea";
			_containerPanel.Controls.Add( _templateFieldsArea );
			
			_supplementalFieldsArea = new Panel();
			_supplementalFieldsArea.ID = "suppFieldsArea";
			_containerPanel.Controls.Add( _supplementalFieldsArea );
			
			_selectFieldLink = new HyperLink();
			// Link does not navigate; the client control handles its clicks.
			_selectFieldLink.NavigateUrl = "javascript:void(0);";
			_selectFieldLink.ID = "selectFieldLink";
			_selectFieldLink.Text = StringTable.GetString("ADD_REMOVE_FIELDS_EXPAND");

			_containerPanel.Controls.Add( _selectFieldLink );
		}

		protected override void OnLoad(EventArgs e)	{
			base.OnLoad(e);
			// The script reads ClientIDs of children, which are only final once the control is in
			// the page tree, so this runs in OnLoad rather than the constructor.
			AddStartupScript();

			// ImagePath gets "/" appended here, so it should not end in a slash; default gives
			// "Assets/images/loading.gif".
			_loadingIndicator.Src = ImagePath + "/loading.gif";
		}

		/// <summary>
		/// Client-side handler assigned to the control's
		/// onSupplementalFieldLinkClick when the "Add/Remove Fields..."
		/// link is clicked.
		/// </summary>
		public string AddRemoveClickHandler{
			get{ return m_arHandler; }
			set{ m_arHandler = value; }
		}

		/// <summary>
		/// A page should create an instance of this control, add it to the page, then
		/// register the startup script included here. This allows the page to insert the script into
		/// an existing set of javascript.
		/// </summary>
		protected void AddStartupScript(){
			ClientScriptManager cs = Page.ClientScript;

			string extraStuff = "";
			// The handler is emitted as raw script, so it must be a function expression or name.
			if( (AddRemoveClickHandler != null) && AddRemoveClickHandler != "" ){
				// Holds a "{0}" placeholder that the later string.Format replaces with ClientID;
				// braces in the handler text are doubled so they stay literal.
				extraStuff= ("{0}.onSupplementalFieldLinkClick = " + AddRemoveClickHandler.Replace("{", "{{").Replace("}", "}}") + ";");
			}

			// Doubled braces are literal braces for string.Format. The constructor takes the
			// container id first ({5}), then the ids in the order listed below, the loading
			// indicator id, the unquoted new-document flag and the hidden dropdown id.
			string fieldText = @"dojo.addOnLoad( function() {{ {0} = new Obnevio.EntryFieldControl('{5}','{1}','{2}','{3}','{4}','{6}', {7}, '{8}' ); {0}.initialize(); " + extraStuff + " }} );";
			
			string startupScript = string.Format( 
				fieldText,
				this.ClientID, //id of this control
                this.templateSelectorId, //"templateListing_" + FieldControl1.ClientID
                this.fieldAreaId, //templateFieldsArea_" + FieldControl1.ClientID
                this.suppFieldsAreaId, //"suppFieldsArea_" + FieldControl1.ClientID
                this.selectLinkId, //"selectFieldLink_" + FieldControl1.ClientID
                this.containerPanelId,
                this.loadingIndicatorId,
                this.IsNewDoc == true ? "true" : "false", 
				this.fakeTemplateSelectorId
				);
			
            cs.RegisterStartupScript(this.GetType(), "entryFieldInit" + this.ClientID, startupScript, true);
		}


		/// <summary>
		/// No wrapping tag is rendered, so the children appear directly in the page and CSS or
		/// Width on this control does not apply.
		/// </summary>
		public override void RenderBeginTag(HtmlTextWriter writer){}
		public override void RenderEndTag(HtmlTextWriter writer){}

		protected override void RenderContents(HtmlTextWriter output){
			foreach( Control ctrl in Controls ){
				ctrl.RenderControl(output);
			}
		}


		/// <summary>
		/// Path to the folder holding the loading indicator image
		/// </summary>
		public string ImagePath {
			get{ return _imagePath; }
			set{ _imagePath = value; }
		}

		/// <summary>
		/// CSS class applied to the template dropdown control
		/// </summary>
		public string TemplateListingCssClass{
			get{ return _templateListing.CssClass; }
			set{ _templateListing.CssClass = value; }
		}

		/// <summary>
		/// CSS class applied to the field area
		/// </summary>
		public string TemplateFieldsAreaCssClass{
			get{ return _templateFieldsArea.CssClass; }
			set{ _templateFieldsArea.CssClass = value; }
		}

		/// <summary>
		/// CSS class applied to the supplemental field area
		/// </summary>
		public string SupplementalFieldsAreaCssClass{
			get{ return _supplementalFieldsArea.CssClass; }
			set{ _supplementalFieldsArea.CssClass = value; }
		}

		/// <summary>
		/// CSS class applied to the "Add/Remove Fields..." link
		/// </summary>
		public string SelectFieldsLinkCssClass{
			get{ return _selectFieldLink.CssClass; }
			set{ _selectFieldLink.CssClass = value; }
		}

		public bool IsNewDoc{
			get{ return _isNewDoc; }
			set{ _isNewDoc = value; }
		}
	}
}
