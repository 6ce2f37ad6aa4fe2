/*
 * Renders the report's columns as two lists: each available column goes in the visible list when
 * it is currently selected and in the hidden list otherwise. The list build and the checkbox build
 * both read the report state through the host AuditPage's ReportGuid, so the control works only
 * when placed on an AuditPage.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace WebAuditReport.ColumnSelection
{
	public partial class ColumnSelectionCtrl : UserControl
	{
		/// <summary>
		/// This runs on every load, postbacks included, and rebuilds the lists from session state.
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
			RegisterScript();
			PopulateColumns();
		}

		private void PopulateColumns()
		{
			// Clearing first stops repeated builds from doubling the items.
			VisibleColumns.Controls.Clear();
			HiddenColumns.Controls.Clear();

            OverallReportParams reportParams = ReportState.Get(((AuditPage)Page).ReportGuid, Session).Params;

            // Find all the selected columns
            Hashtable selectedColumns = new Hashtable();
            // The Hashtable serves as a set of FieldIDs, and a FieldID repeated among the selected
            // columns makes Add throw ArgumentException.
            foreach (DataField selectedColumn in reportParams.options.GetAllSelectedColumns(reportParams.columnDisplayState))
            {
                selectedColumns.Add(selectedColumn.FieldID, null);
            }

			foreach (DataField column in reportParams.options.GetAllAvailableColumns())
			{
			    // For example, a column named A&B with FieldID 7 renders as <li
			    // data="7">A&amp;B</li>.
			    string item = String.Format("<li data=\"{1}\">{0}</li>", Server.HtmlEncode(column.Name), column.FieldID);
			    LiteralControl lc = new LiteralControl(item);
                if (selectedColumns.ContainsKey(column.FieldID))
				{
                    VisibleColumns.Controls.Add(lc);
				}
				else
				{
                    HiddenColumns.Controls.Add(lc);
                }
            }

		}

		private void BuildCheckboxes()
		{
            OverallReportParams reportParams = ReportState.Get(((AuditPage)Page).ReportGuid, Session).Params;

            // Find all the selected columns
			Hashtable selectedColumns = new Hashtable();
            foreach (DataField selectedColumn in reportParams.options.GetAllSelectedColumns(reportParams.columnDisplayState))
			{
                selectedColumns.Add(selectedColumn.FieldID, null);
			}


			// Find all the columns that are to be available
			Hashtable availableColumns = new Hashtable();
            foreach (DataField availableColumn in reportParams.options.GetAllAvailableColumns())
			{
                availableColumns.Add(availableColumn.FieldID, null);
			}


			// For each item in the DataFieldMapping, there is a corresponding check box
            foreach (DataField column in reportParams.DataDescriptor.dfm)
			{
				// Checkboxes are found by FieldID and reused, so only the first run creates them,
				// and a column that is not available stays on the page but is hidden.
				CheckBox checkBox = FindControl(column.FieldID) as CheckBox;
				if (checkBox == null)
				{
					checkBox = new CheckBox();
					checkBox.Text = column.Name;
					checkBox.ID = column.FieldID;
					Controls.Add(checkBox);
				}
				
				checkBox.Checked = selectedColumns.ContainsKey(column.FieldID);
				checkBox.Visible = availableColumns.ContainsKey(column.FieldID);
            }
        }

		private void RegisterScript()
		{
        }
    }
}
