/*
 * Renders a server-side header table for a checked-out documents list, with Name and Path columns
 * styled by dojoxGrid classes. It also registers a startup script that runs once dojo has loaded.
 * That script creates an Obnevio.CheckedOutTableCtrl bound to the panel and table by their client
 * IDs, runs OnLoaded, then initializes the table with the escaped repository name. The control
 * writes no wrapper tag of its own, only its child markup.
 */
using System;
using LFSO91Lib;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Common.Controls
{
    [System.Web.UI.ToolboxData("<{0}:CheckedOutDocsCtrl runat=server></{0}:CheckedOutDocsCtrl>")]
    [System.ComponentModel.DefaultProperty("Text")]
    public class CheckedOutDocsCtrl : System.Web.UI.WebControls.WebControl
    {
        #region member vars

        private System.Web.UI.WebControls.Panel _containerPanel;
        private System.Web.UI.HtmlControls.HtmlTable _table;

        //below are for js loading
        protected System.Web.UI.WebControls.Panel m_containerDiv;
        protected System.Web.UI.LiteralControl m_scriptLoader;
        protected string m_callbackFunc;

        #endregion

        #region public properties
        [System.ComponentModel.Localizable(true)]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue("")]
        public string RepositoryName
        {
            // Returns an empty string when unset. AddStartupScript escapes the value for a
            // single-quoted JavaScript string.
            get
            {
                string s = (string)this.ViewState["RepositoryName"];
                if (s != null)
                {
                    return s;
                }
                else
                {
                    return string.Empty;
                }
            }
            set { this.ViewState["RepositoryName"] = value; }
        }

        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Localizable(true)]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Behavior")]
        public string OnLoaded
        {
            // Holds raw JavaScript that is inserted between constructing the table object and
            // calling its initialize, so it can work with waWindow.<ClientID> before initialize
            // runs.
            get
            {
                string s = (string)this.ViewState["OnLoaded"];
                if (s != null)
                {
                    return s;
                }
                else
                {
                    return string.Empty;
                }
            }
            set { this.ViewState["OnLoaded"] = value; }
        }

        /// <summary>
        /// These client ids are passed to the client table constructor so it can find the panel and
        /// the table.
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
        #endregion

        #region constructor
        /// <summary>
        /// Only the header row is built on the server, with Name taking 33% and Path 67% of the
        /// full-width table. The header texts come from StringTable and are wrapped in spans.
        /// </summary>
        public CheckedOutDocsCtrl()
        {
            _containerPanel = new System.Web.UI.WebControls.Panel();
            _containerPanel.ID = this.ID;
            _containerPanel.Attributes["class"] = "dojoxGrid";
            this.Controls.Add(_containerPanel);
            _table = new System.Web.UI.HtmlControls.HtmlTable();
            _table.CellSpacing = 0;
            _table.ID = this.ID;
            _table.Width = "100%";
            System.Web.UI.HtmlControls.HtmlTableRow rw = new System.Web.UI.HtmlControls.HtmlTableRow();
            rw.Attributes["class"] = "dojoxGrid-header";
            rw.Style["position"] = "relative";
            rw.Style.Add(System.Web.UI.HtmlTextWriterStyle.FontWeight, "bold");

            System.Web.UI.HtmlControls.HtmlTableCell headerCell1 = new System.Web.UI.HtmlControls.HtmlTableCell();
            System.Web.UI.HtmlControls.HtmlTableCell headerCell2 = new System.Web.UI.HtmlControls.HtmlTableCell();

            headerCell1.Controls.Add(new System.Web.UI.LiteralControl("<span>" + Resources.StringTable.GetString("NAME") + "</span>"));
            headerCell1.Width = "33%";
            headerCell1.Attributes["class"] = "dojoxGrid-cell";
            headerCell2.Controls.Add(new System.Web.UI.LiteralControl("<span>" + Resources.StringTable.GetString("PATH") + "</span>"));
            headerCell2.Width = "67%";
            headerCell2.Attributes["class"] = "dojoxGrid-cell";
            rw.Cells.Add(headerCell1);
            rw.Cells.Add(headerCell2);
            _table.Rows.Add(rw);

            _containerPanel.Controls.Add(_table);

        }
        #endregion

        #region renders, load
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            AddStartupScript();
        }

        protected void AddStartupScript()
        {
            System.Web.UI.ClientScriptManager cs = Page.ClientScript;
            // Doubled braces survive string.Format as single braces. The placeholders are {0}
            // ClientID, {1} panel id, {2} table id, {3} repository name and {4} OnLoaded.
            // withGlobal runs the setup with window as dojo's global context.
            string template = @"waWindow.dojo.withGlobal(window,function() {{ waWindow.dojo.addOnLoad( function() {{ waWindow.{0} = new Obnevio.CheckedOutTableCtrl('{1}','{2}'); {4}; waWindow.{0}.initialize('{3}');}} ); }} );";
            // Backslashes in the repository name are doubled before quotes are escaped, so a\b'c
            // becomes a\\b\'c inside the quoted argument.
            string scriptText = string.Format(template, this.ClientID, containerPanelId, tableId, RepositoryName.Replace(@"\", @"\\").Replace("'", "\\'"), OnLoaded);
            // The key includes ClientID, so each control registers its own block and a second
            // registration for the same control is ignored.
            cs.RegisterStartupScript(this.GetType(), "checkedOutDocsInit" + this.ClientID, scriptText, true);
        }

        /// <summary>
        /// This empty override, together with RenderEndTag, suppresses the control's own outer
        /// element, so only the panel and table are written and attributes or styles set on this
        /// control itself do not appear in the output.
        /// </summary>
        public override void RenderBeginTag(System.Web.UI.HtmlTextWriter writer)
        {
        }

        public override void RenderEndTag(System.Web.UI.HtmlTextWriter writer)
        {
        }

        /// <summary>
        /// Writes each child in Controls order; the only direct child is the panel, which holds the
        /// table.
        /// </summary>
        protected override void RenderContents(System.Web.UI.HtmlTextWriter output)
        {
            foreach (System.Web.UI.Control c in this.Controls)
            {
                c.RenderControl(output);
            }
        }

        #endregion
    }
}
