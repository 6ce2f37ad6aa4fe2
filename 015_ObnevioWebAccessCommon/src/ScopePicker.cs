/*
 * Builds a server control with a dropdown of access-entry scopes and a description label inside a
 * panel. The constructor builds the child tree with fixed IDs. OnLoad fills the dropdown according
 * to EntryType, so EntryType must be set before then. OnLoad also registers two startup scripts:
 * one assigns a global ScopeDesc object that maps each scope value to its long description, and
 * the other creates a client-side LF.ScopePicker from the element IDs once dojo reports the page
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using LFSO91Lib;

namespace Obnevio.WebAccess.Common
{
    [ToolboxData("<{0}:ScopePicker runat=server></{0}:ScopePicker>")]
    [DefaultProperty("Text")]
    public class ScopePicker :  WebControl, INamingContainer
    {
        /// <summary>
        /// "DOCUMENT" or "SHORTCUT" limits the choice to AssignedRights; any other value, null
        /// included, gives the full list of nine scopes.
        /// </summary>
        public string EntryType;
        protected Panel m_containerDiv;
        protected DropDownList m_scopeDropDown;
        protected Label m_scopeDescription;

        public ScopePicker()
        {
            //Container div to hold all of the controls
            m_containerDiv = new Panel();
            m_containerDiv.CssClass = "ScopePickerClass";
            // Fixed IDs give the panel, dropdown and label predictable ClientIDs under this naming
            // container, which GetInitializeScript passes to the client.
            m_containerDiv.ID = "container";
            this.Controls.Add(m_containerDiv);

            //Drop down list to hold the rows
            m_scopeDropDown = new DropDownList();
            // The width comes from the string table through int.Parse, so a non-numeric entry
            // throws FormatException when the control is constructed.
            m_scopeDropDown.Width = int.Parse(Resources.StringTable.GetString("_TRUSTEE_SCOPE_SELECTION_WIDTH"));
            m_scopeDropDown.ID = "ScopeDropDown";

            m_containerDiv.Controls.Add(m_scopeDropDown);

            //Break
            m_containerDiv.Controls.Add(new HtmlGenericControl("br"));

            //Label to hold description
            m_scopeDescription = new Label();
            m_scopeDescription.ID = "ScopeDescription";
            m_scopeDescription.Style.Add("display", "block");
            m_containerDiv.Controls.Add(m_scopeDescription);
        }


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            List<string> jsDesc = new List<string>();
            PopulateScopeDropdown(jsDesc);

            //Register the js which initializes all of the java script descriptions
            StringBuilder descInitScript = new StringBuilder();
            // Produces a global assignment such as ScopeDesc = {
            // WithinMyColumn:"...",WithinMyRow:"..." }; with enum names as keys.
            descInitScript.AppendLine(string.Format("{0} = {{ {1} }};", "ScopeDesc", string.Join(",", jsDesc.ToArray())));

            //Register the script to startup
            ClientScriptManager cs = this.Page.ClientScript;
            // The final true makes ClientScriptManager wrap the code in script tags; the
            // ClientID-based key lets each instance register its own block.
            cs.RegisterStartupScript(this.GetType(), this.ClientID + "InitializeDesc", descInitScript.ToString(), true);

            //Initialize the client side scripts
            string initializeScript = GetInitializeScript();
            cs.RegisterStartupScript(this.GetType(), this.ClientID + "Initialize", initializeScript, true);
        }

        /// <summary>
        /// Populates the scope dropdown based on our list of allowed exceptions.
        /// It returns the index of our assigned exception
        /// </summary>
        /// <returns></returns>
        private int PopulateScopeDropdown(List<string> jsDesc)
        {
            int index = 0;
            EntryAce_Scope assignedException = EntryAce_Scope.WithinMyColumn;

            // The posted value is read straight from the form, because the items are cleared and
            // rebuilt on every load.
            string postedValue = (Page != null && Page.IsPostBack) ? Page.Request.Form[m_scopeDropDown.UniqueID] : null;

            m_scopeDropDown.Items.Clear();

            // This branch returns index 0 with its single item, and no posted value is applied.
            if (EntryType == "DOCUMENT" || EntryType == "SHORTCUT")
            {
                //Populate only the Assigned Rights
                ListItem item = new ListItem();
                string value = EntryAce_Scope.AssignedRights.ToString("g");
                item.Text = Resources.StringTable.GetString(value + "_DESC");
                item.Value = value;
                item.Enabled = true;

                m_scopeDropDown.Items.Add(item);

                //Fill with default information.
                index = 0;
                // Double quotes are backslash-escaped so each description sits inside a JavaScript
                // string literal.
                jsDesc.Add(string.Format("{0}:\"{1}\"", value, Resources.StringTable.GetString(value + "_LONG_DESC").Replace("\"", "\\\"")));
                return index;
            }

            // Display order of the scopes; AssignedRights comes last.
            StringCollection allowedExceptions = new StringCollection();
            allowedExceptions.Add(EntryAce_Scope.WithinMyColumn.ToString());
            allowedExceptions.Add(EntryAce_Scope.WithinMyRow.ToString());
            allowedExceptions.Add(EntryAce_Scope.WithinNearestMinimumSecurityBoundary.ToString());
            allowedExceptions.Add(EntryAce_Scope.WithinMyColumnIncludingChildrenAndDescendants.ToString());
            allowedExceptions.Add(EntryAce_Scope.WithinMyColumnIncludingDescendants.ToString());
            allowedExceptions.Add(EntryAce_Scope.WithinMyColumnIncludingChildren.ToString());
            allowedExceptions.Add(EntryAce_Scope.WithinMyRowIncludingChildren.ToString());
            allowedExceptions.Add(EntryAce_Scope.WithinMyRowIncludingChildrenAndDescendants.ToString());
            allowedExceptions.Add(EntryAce_Scope.AssignedRights.ToString());

            foreach (string exceptionText in allowedExceptions)
            {
                if (exceptionText == EntryAce_Scope.FolderContents.ToString())
                {
                    continue;
                }
                else if (exceptionText == assignedException.ToString())
                {
                    // WithinMyColumn is added first, so the default index is 0.
                    index = m_scopeDropDown.Items.Count;
                }

                ListItem item = new ListItem();
                item.Text = Resources.StringTable.GetString(exceptionText + "_DESC");
                item.Value = exceptionText;
                item.Enabled = true;

                m_scopeDropDown.Items.Add(item);

                jsDesc.Add(string.Format("{0}:\"{1}\"", exceptionText, Resources.StringTable.GetString(exceptionText + "_LONG_DESC").Replace("\"", "\\\"")));
            }

            // The default selection stands unless a posted value matches an item; an unmatched
            // value leaves the default.
            m_scopeDropDown.SelectedIndex = index;

            if (postedValue != null)
            {
                ListItem postedItem = m_scopeDropDown.Items.FindByValue(postedValue);
                if (postedItem != null)
                {
                    m_scopeDropDown.SelectedIndex = m_scopeDropDown.Items.IndexOf(postedItem);
                }
            }

            // Returns the default index, not any posted selection; OnLoad ignores the result.
            return index;
        }


        /// <summary>
        /// Generates the script for initializing the client side object.
        /// </summary>
        /// <returns></returns>
        public string GetInitializeScript()
        {
            StringBuilder sb = new StringBuilder();

            // Wraps creation in a function named Initialize_<ClientID> and runs it through
            // dojo.addOnLoad, so the elements exist before they are looked up.
            sb.Append("function Initialize_" + this.ClientID + "() {");

            // The client object is stored on waWindow under this control's ClientID.
            sb.AppendFormat("waWindow.{0} = new LF.ScopePicker(document.getElementById('{1}'), document.getElementById('{2}'), document.getElementById('{3}'));",
                this.ClientID,
                m_containerDiv.ClientID,
                m_scopeDropDown.ClientID,
                m_scopeDescription.ClientID);

            sb.AppendFormat("waWindow.{0}.initialize();", this.ClientID);

            sb.Append("}");

            sb.Append("dojo.addOnLoad(Initialize_" + this.ClientID + ");");

            return sb.ToString();
        }

        /// <summary>
        /// Writes only the child controls, in collection order, which here means the single
        /// container panel.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter output)
        {
            foreach (Control ctrl in this.Controls)
                ctrl.RenderControl(output);
        }

    }
}
