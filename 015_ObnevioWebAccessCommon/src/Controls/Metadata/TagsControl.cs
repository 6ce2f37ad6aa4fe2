using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Controls.Metadata
{
    /// <summary>
    /// Class Containing the 'Tags' control which is used to display tag information and 
    /// allow editing of said information
    /// </summary>
    [DefaultProperty("Text"), ToolboxData("<{0}:TagsControl runat=server></{0}:TagsControl>")]
    public class TagsControl : WebControl
    {
        private string _imagePath = "Assets/images";
        private Panel _containerPanel;
        private HtmlTable _table;
        private HtmlImage _loadingIndicator;
 
        /// <summary>
        /// The path to the images folder (i.e. "Assets/images" or "../wa/Assets/images")
        /// </summary>
        public string ImagePath
        {
            get
            {
                return _imagePath;
            }
            set
            {
                _imagePath = value;
            }
        }

        private string containerPanelId { get { return _containerPanel.ClientID; } }
        private string tableId { get { return _table.ClientID; } }
        private string loadingIndicatorId { get { return _loadingIndicator.ClientID; } }
        
        /// <summary>
        /// Construction which creates and initializes private member variables
        /// </summary>
        public TagsControl()
        {
            _containerPanel = new Panel();
            // ID is still null here, so the panel and table get automatic IDs.
            _containerPanel.ID = this.ID;
            this.Controls.Add(_containerPanel);
            _table = new HtmlTable();
            _table.ID = this.ID;
            _containerPanel.Controls.Add(_table);
            _loadingIndicator = new HtmlImage();
            // Absolute position with z-index 10 lays the indicator over the table's upper-left
            // area.
            _loadingIndicator.Style["position"] = "absolute";
            _loadingIndicator.Style["top"] = "32px";
            _loadingIndicator.Style["left"] = "3px";
            _loadingIndicator.Style["z-index"] = "10";
            _containerPanel.Controls.Add(_loadingIndicator);
        }

        /// <summary>
        /// Gets called when the Control is Loaded into memory 
        /// </summary>
        /// <param name="e"></param>
        override protected void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            AddStartupScript();
            // Set after the script is registered but before rendering, so an ImagePath assigned
            // before Load is used; "Assets/images" gives "Assets/images/loading.gif".
            _loadingIndicator.Src = this.ImagePath + "/loading.gif";
        }

        /// <summary>
        /// Responsible for making the javascript calls that initialize the infrastructure of the javascript tagsControl object
        /// </summary>
        protected void AddStartupScript()
        {
            ClientScriptManager cs = this.Page.ClientScript;
            // The instance becomes a global named after ClientID; the loading image ID lets the
            // script show and hide it.
            string jsPattern = @"dojo.addOnLoad( function() {{ {0} = new Obnevio.TagsControl('{1}','{2}','{3}'); {0}.initialize(); }} );";
            string js = string.Format(jsPattern, this.ClientID, containerPanelId, tableId, loadingIndicatorId);
            cs.RegisterStartupScript(this.GetType(), "tagsControlInit" + this.ClientID, js, true);            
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
        /// Renders the child controls of the control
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
