using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Obnevio.WebAccess.Common.Controls.Metadata
{
    /// <summary>
    /// Class Containing the 'Links' control which is used to display linked documents and 
    /// allow adding of said links
    /// </summary>
    [DefaultProperty("Text"), ToolboxData("<{0}:LinksControl runat=server></{0}:LinksControl>")]
    public class LinksControl : WebControl
    {
        /// <summary>
        /// Displays linked documents with an add-link anchor; the client object wires itself to
        /// these three elements by their client IDs.
        /// </summary>
        private Panel _containerPanel;
        private HtmlTable _table;
        private HyperLink _hyperlink;
        
        private string containerPanelId { get { return _containerPanel.ClientID; } }
        private string tableId { get { return _table.ClientID;} }
        private string hyperLinkId { get { return _hyperlink.ClientID; } }
        
        /// <summary>
        /// Construction which creates and initializes private member variables
        /// </summary>
        public LinksControl()
        {
            _containerPanel = new Panel();
            // this.ID is still null during construction, so both children rely on automatic IDs
            // for their ClientIDs.
            _containerPanel.ID = this.ID;
            this.Controls.Add(_containerPanel);
            _table = new HtmlTable();
            _table.ID = this.ID;
            _hyperlink = new HyperLink();
            _hyperlink.Text = Obnevio.WebAccess.Resources.StringTable.GetString("ADD_LINKED_DOCUMENT_EXPAND");
            _hyperlink.CssClass = "AddLinkClass";
            // The link does not navigate; the client script handles its clicks.
            _hyperlink.NavigateUrl = "javascript:void(0);";
            _containerPanel.Controls.Add(_table);
            _containerPanel.Controls.Add(_hyperlink);
        }

        /// <summary>
        /// Gets call when the control is Loaded
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            AddStartupScript();
        }

        /// <summary>
        /// Responsible for making the javascript calls that initialize the infrastructure of the javascript LinksControl object
        /// </summary>
        protected void AddStartupScript()
        {
            ClientScriptManager cs = this.Page.ClientScript;
            // Doubled braces are literal braces under string.Format; the instance is stored in a
            // global variable named after ClientID.
            string jsPattern = @"dojo.addOnLoad( function() {{ {0} = new Obnevio.LinksControl('{1}','{2}','{3}'); {0}.initialize(); }} );";
            string js = string.Format(jsPattern, this.ClientID, containerPanelId, tableId, hyperLinkId);
            // Key includes ClientID so several link controls on one page each initialize.
            cs.RegisterStartupScript(this.GetType(), "linksControlInit" + this.ClientID, js, true);
        }

        /// <summary>
        /// Overrides the base RenderTag which renders the opening tag of the control
        /// Allows us to take control over the opening-closing tags of the control since we wrap the control in a panel
        /// </summary>
        /// <param name="writer"></param>
        public override void RenderBeginTag(HtmlTextWriter writer)
        {
            
        }

        /// <summary>
        /// Overrides the base RenderTag which renders the closing tag of the control
        /// Allows us to take control over the opening-closing tags of the control since we wrap the control in a panel
        /// </summary>
        /// <param name="writer"></param>
        public override void RenderEndTag(HtmlTextWriter writer)
        {
            
        }

        /// <summary>
        /// Called when the Control can render its inner HTML 
        /// </summary>
        /// <param name="output"></param>
		protected override void RenderContents(HtmlTextWriter output)
		{
			foreach(Control c in this.Controls)
			{				
				c.RenderControl(output);
			}
		}
    }
}
