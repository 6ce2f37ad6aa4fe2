/*
 * Renders a static frame for linked groups and leaves all behaviour to a browser-side
 * Obnevio.LinkedGroupsControl. The constructor places an empty table and then three toolbar divs
 * (add, import, create) inside one container panel; each div holds a link that goes nowhere.
 * OnLoad registers a startup script that, after dojo loads, builds the browser object from the
 * client IDs of the panel, the table and the three divs, then calls initialize. Only the child
 * controls are rendered, with no outer tag.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Profile;
using System.Web.Security;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using System.Data;


namespace Obnevio.WebAccess.Common.Controls.Metadata
{
    /// <summary>
    /// Summary description for LinkedGroupsControl.
    /// </summary>
	[ DefaultProperty( "Text" ),
	ToolboxData( "<{0}:LinkedGroupsControl runat=server></{0}:LinkedGroupsControl>" )]
    public class LinkedGroupsControl : WebControl
    {
        /// <summary>
        /// The only direct child; the table and all three toolbar divs are nested inside it.
        /// </summary>
        private System.Web.UI.WebControls.Panel _containerPanel;
        private System.Web.UI.HtmlControls.HtmlTable _table;
        private System.Web.UI.WebControls.HyperLink _hyperlinkAdd;
        private System.Web.UI.WebControls.HyperLink _hyperlinkImport;
        private System.Web.UI.WebControls.HyperLink _createLinkedGroup;
        private System.Web.UI.HtmlControls.HtmlControl _importDivControl;
        private System.Web.UI.HtmlControls.HtmlControl _addDivControl;
        private System.Web.UI.HtmlControls.HtmlControl _createLinkDivControl;

        private string containerPanelId
        {
            get
            {
                return _containerPanel.ClientID;
            }
        }

        private string tableId
        {
            get
            {
                return _table.ClientID;
            }
        }

        /// <summary>
        /// Returns the div's ID rather than the link's, so the browser object receives the wrapper
        /// around each action link.
        /// </summary>
        private string addVersionId
        {
            get
            {
                return _addDivControl.ClientID;
            }
        }
        private string importVersionId
        {
            get
            {
                return _importDivControl.ClientID;
            }
        }

        private string createLinkGroupId
        {
            get
            {
                return _createLinkDivControl.ClientID;
            }
        }

        private string _imagePath = "Assets/images";

        public string ImagePath
        {
            get { return _imagePath; }
            set { _imagePath = value; }
        }
        /// <summary>
        /// Default Constructor
        /// </summary>
        public LinkedGroupsControl()
        {
            // Created first because every other element is nested inside it.
            _containerPanel = new Panel();
            _containerPanel.ID = this.ID;
            this.Controls.Add(_containerPanel);

            // add control container
            _table = new System.Web.UI.HtmlControls.HtmlTable();
            _table.ID = this.ID;
            // Added before the toolbar divs, so the table renders above them.
            _containerPanel.Controls.Add(_table);

            // add toolbar for add button
            _hyperlinkAdd = new HyperLink();
            _hyperlinkAdd.Text = StringTable.GetString("ADD_LINKED_GROUPS_EXPAND");
            // Clicking does nothing by itself. The browser object, which is given the surrounding
            // div's ID, is left to respond.
            _hyperlinkAdd.NavigateUrl = "javascript:void(0);";
            _addDivControl = new HtmlGenericControl("div");

            _addDivControl.Controls.Add(_hyperlinkAdd);

            // add toolbar for import button
            _hyperlinkImport = new HyperLink();
            _hyperlinkImport.Text = StringTable.GetString("IMPORT_LINKED_GROUPS_EXPAND");

            _hyperlinkImport.NavigateUrl = "javascript:void(0);";
            _importDivControl = new HtmlGenericControl("div");
            _importDivControl.Controls.Add(_hyperlinkImport);
            
            // add toolbar for create button
            _createLinkedGroup = new HyperLink();
            _createLinkedGroup.Text = StringTable.GetString("CREATE_LINK_GROUP");

            _createLinkedGroup.NavigateUrl = "javascript:void(0);";
            _createLinkDivControl = new HtmlGenericControl("div");
            _createLinkDivControl.Controls.Add(_createLinkedGroup);
            
            // The order of these three calls fixes the order on screen: add, import, create.
            _containerPanel.Controls.Add(_addDivControl);
            _containerPanel.Controls.Add(_importDivControl);
            _containerPanel.Controls.Add(_createLinkDivControl);
        }

        /// <summary>
        /// Adds nothing to the base initialisation; all setup happens in the constructor and in
        /// OnLoad.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            AddStartupScript();
        }

     
        protected void AddStartupScript()
        {
            ClientScriptManager clientScriptManager = this.Page.ClientScript;
            // There are six format arguments. {0} names the global variable that receives the
            // browser object, and {1} to {5} are quoted IDs in this order: panel, table, add,
            // import, create. Doubled braces come out of string.Format as single ones.
            string initScript = "dojo.addOnLoad( function() {{ {0} = new Obnevio.LinkedGroupsControl('{1}','{2}','{3}','{4}','{5}'); {0}.initialize(); }} );";
            string script = string.Format(initScript, this.ClientID, containerPanelId, tableId, addVersionId, importVersionId, createLinkGroupId);

            // The key is a fixed prefix plus ClientID, so each instance registers once per page.
            clientScriptManager.RegisterStartupScript(this.GetType(), "versionsControlInit" + this.ClientID, script, true);
        }

        // This control doesnt follow the API model that other controls follow
        public override void RenderBeginTag(HtmlTextWriter writer)
        { }
        // This control doesnt follow the API model that other controls follow
        public override void RenderEndTag(HtmlTextWriter writer)
        { }

        /// <summary>
        /// Renders the panel with its table and toolbar; the empty begin and end tag overrides keep
        /// a wrapper element from surrounding it.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter output)
        {
            //  this is already built in javascript
            foreach (Control c in Controls)
            {
                c.RenderControl(output);
            }
        }

    }

}
