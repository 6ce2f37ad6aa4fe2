/*
 * Shows the report's event groups as a ComponentArt tree of checkable nodes and copies the check
 * marks back into the report parameters. PopulateTable rebuilds the tree from the page's
 * param.options and stores each event's columns in its node Value through UniqueColumns.
 * StoreSelectedEvents walks the same options in the same order and matches them to nodes by
 * position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using ComponentArt.Web.UI;

namespace WebAuditReport.EventPicker
{
    public partial class EventPickerControl : System.Web.UI.UserControl
    {
        private System.Collections.SortedList m_ColumnsSelected = new System.Collections.SortedList();
        public string Sep = "$sep$";

        /// <summary>
        /// The cast throws InvalidCastException if this control sits on a page that is not an
        /// AuditPage.
        /// </summary>
        OverallReportParams param
        {
            get { return ((AuditPage)this.Page).param; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The tree is cleared and rebuilt on every load, postbacks included, so check marks
            // come from each event's selected flag and not from posted tree state.
            PopulateTable();

            ReportSetupEvents.ClientEvents.NodeCheckChange = new ClientEvent("_onTreeItemChecked");


            // When locale is rtl, using reversed images for the tree item lines
            if (lString.isRTL)
            {
                ReportSetupEvents.LineImagesFolderUrl = "images/linesRTL/";
            }

        }

        protected void PopulateTable()
        {
            ReportSetupEvents.Nodes.Clear();

            int optIndex = 0;
            foreach (EventGroupOption opt in param.options)
            {
                // The first option is skipped, so tree node i stands for param.options[i + 1];
                // StoreSelectedEvents relies on the same offset.
                if (optIndex == 0)
                {
                    optIndex += 1;
                    continue;
                }

                TreeViewNode tvn = new TreeViewNode();

                tvn.Text = opt.group.name;
                tvn.ID = opt.group.id;
                tvn.SelectedCssClass = tvn.CssClass;
                tvn.ShowCheckBox = true;
                bool anyChecked = false;

                foreach (EventOption opt2 in opt.events)
                {
                    TreeViewNode tvn2 = new TreeViewNode();
                    tvn2.Text = opt2.et.name;
                    tvn2.ID = "EventType_" + opt2.et.type;
                    tvn2.SelectedCssClass = tvn2.CssClass;
                    tvn2.ShowCheckBox = true;
                    tvn2.Checked = opt2.selected;
                    tvn2.Value = UniqueColumns(opt2.et);

                    tvn.Nodes.Add(tvn2);

                    anyChecked = anyChecked || tvn2.Checked;
                }

                // A group is checked and expanded when at least one of its events is checked.
                if (anyChecked)
                {
                    tvn.Checked = true;
                    tvn.Expanded = true;
                }

                ReportSetupEvents.Nodes.Add(tvn);
                optIndex += 1;
            }
        }

        /// <summary>
        /// Each field adds four Sep-joined parts, and entries are joined by Sep too. For example,
        /// two fields give "A$sep$1$sep$DescA$sep$1$sep$B$sep$2$sep$DescB$sep$0", and no fields
        /// give "".
        /// </summary>
        protected string UniqueColumns(EventTypeInfo eti)
        {
            string retVal = "";
            for (int i = 0; i < eti.dfs.Count; i++)
            {
                if (i > 0) { retVal += Sep; } //$sep$ - distinct separator string... just in case of possible name collisions

                retVal += eti.dfs[i].Name + Sep + eti.dfs[i].FieldID + Sep + eti.dfs[i].Description + Sep + (eti.dfs[i].autoselected ? "1" : "0");
            }
            return retVal;
        }

        protected void StoreSelectedEvents()
        {
            int optIndex = -1;
            foreach (EventGroupOption opt in param.options)
            {
                if (optIndex == -1) { optIndex++; continue; }
                // Stops when there are more options than tree nodes.
                if (optIndex >= this.ReportSetupEvents.Nodes.Count) { break; }
                TreeViewNode tvn = this.ReportSetupEvents.Nodes[optIndex++];

                int n = 0;
                foreach (EventOption opt2 in opt.events)
                {
                    // Child nodes are matched to events by position, in the order PopulateTable
                    // added them.
                    opt2.selected = tvn.Nodes[n++].Checked;
                }
            }
        }
    }
}
