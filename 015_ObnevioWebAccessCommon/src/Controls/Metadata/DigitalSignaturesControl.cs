/*
 * Renders a fixed frame for a digital-signature panel and leaves all behaviour to a browser-side
 * Obnevio.DigitalSignaturesControl object. The constructor builds a container panel that holds a
 * toolbar div with sign and validate links, followed by an empty table. OnLoad then registers a
 * startup script that passes the client IDs of the panel, the table and both links to that object
 * and calls its initialize method. Rendering writes only the children, with no outer tag for the
 * control itself.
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
    /// Summary description for DigitalSignaturesControl.
    /// </summary>
    [DefaultProperty("Text"), ToolboxData("<{0}:DigitalSignaturesControl runat=server></{0}:DigitalSignaturesControl>")]
    public class DigitalSignaturesControl : WebControl
    {
        /// <summary>
        /// Root child of the control. The toolbar div and the table both sit inside it, so its
        /// client ID is the first ID handed to the browser object.
        /// </summary>
        private System.Web.UI.WebControls.Panel _containerPanel;
        private System.Web.UI.HtmlControls.HtmlTable _table;
        private System.Web.UI.WebControls.HyperLink _hyperlinkSign;
        private System.Web.UI.WebControls.HyperLink _hyperlinkValidate;
        /// <summary>
        /// Toolbar div that holds both links, with the sign link first.
        /// </summary>
        private System.Web.UI.HtmlControls.HtmlControl _toolDivControl;

        /// <summary>
        /// These client IDs are read only when OnLoad builds the startup script, after the control
        /// has been placed in the page's control tree.
        /// </summary>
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

        private string signLinkId
        {
            get
            {
                return _hyperlinkSign.ClientID;
            }
        }
        private string validateLinkId
        {
            get
            {
                return _hyperlinkValidate.ClientID;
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
        public DigitalSignaturesControl()
        {
            // add container panel
            _containerPanel = new Panel();
            _containerPanel.ID = this.ID;
            this.Controls.Add(_containerPanel);

            // add toolbar for sign button
            _hyperlinkSign = new HyperLink();
            _hyperlinkSign.Text = StringTable.GetString("SIGN_EXPAND");
            // The link itself goes nowhere. Clicks are left to the browser object, which receives
            // this link's ID.
            _hyperlinkSign.NavigateUrl = "javascript:void(0);";
            _hyperlinkSign.Style.Add(HtmlTextWriterStyle.Padding, "0px 8px");

            _toolDivControl = new HtmlGenericControl("div");
            _toolDivControl.Controls.Add(_hyperlinkSign);

            // add toolbar for validate button
            _hyperlinkValidate = new HyperLink();
            _hyperlinkValidate.Text = StringTable.GetString("VALIDATE");
            _hyperlinkValidate.NavigateUrl = "javascript:void(0);";
            _hyperlinkValidate.Style.Add(HtmlTextWriterStyle.Padding, "0px 8px");

            // Adds space above the toolbar; each link already has 8px of horizontal padding.
            _toolDivControl.Style.Add(HtmlTextWriterStyle.PaddingTop, "8px");
            _toolDivControl.Controls.Add(_hyperlinkValidate);

            _containerPanel.Controls.Add(_toolDivControl);

            // add control container
            _table = new System.Web.UI.HtmlControls.HtmlTable();
            // Added after the toolbar, so the table renders below the links.
            _table.ID = this.ID;
            _containerPanel.Controls.Add(_table);
        }

        /// <summary>
        /// The startup script is registered on every load, postbacks included.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            AddStartupScript();
        }

        protected void AddStartupScript()
        {
            ClientScriptManager clientScriptManager = this.Page.ClientScript;
            // Braces are doubled because the string passes through string.Format. With ClientID
            // "sig1", the result runs sig1 = new
            // Obnevio.DigitalSignaturesControl('…','…','…','…'); sig1.initialize(); once dojo has
            // loaded, which makes sig1 a global.
            string initScript = "dojo.addOnLoad( function() {{ {0} = new Obnevio.DigitalSignaturesControl('{1}','{2}','{3}','{4}'); {0}.initialize(); }} );";
            string script = string.Format(initScript, this.ClientID, containerPanelId, tableId, signLinkId, validateLinkId);

            // The key includes ClientID, so each instance on a page gets its own script, while
            // ClientScriptManager ignores a repeated registration for the same instance.
            clientScriptManager.RegisterStartupScript(this.GetType(), "digitalSignaturesControlInit" + this.ClientID, script, true);
        }

        // This control doesnt follow the API model that other controls follow
        public override void RenderBeginTag(HtmlTextWriter writer)
        { }
        // This control doesnt follow the API model that other controls follow
        public override void RenderEndTag(HtmlTextWriter writer)
        { }

        /// <summary>
        /// The begin and end tag overrides are empty, so this loop is the control's whole output:
        /// the panel with its toolbar and table.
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
