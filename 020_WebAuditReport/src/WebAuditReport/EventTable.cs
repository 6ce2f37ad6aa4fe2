/*
 * Builds the DataTable behind a grid of event selections. Each group row is followed by its event
 * rows. Every row has fixed flag columns, one boolean column per common field, and three columns
 * per numbered slot. BuildTableFromOptions reads the WholeEventSelection given to the constructor,
 * so its groups, common columns and MaxGroup must be ready before the call.
 */
using System.Data;

namespace WebAuditReport {

	/// <summary>
	/// Data Table that corresponds to the right-hand side of the screen.
	/// </summary>
    public class EventTable : DataTable {
		/// <summary>
		/// Kept as a reference and read only during BuildTableFromOptions, so changes to the
		/// selection after building are not reflected until it runs again.
		/// </summary>
		private WholeEventSelection options;

		public EventTable(WholeEventSelection options) {
            this.options = options;
        }

		// used for inserting new checkbox values
		public static string GetColumnCheckedName(int num) { return '_' + num.ToString(); }
		// used for hiding random checkboxes
		public static string GetColumnVisibleName(int num) { return '_' + num.ToString() + "_visible"; }
		// used for inserting event type names
		public static string GetColumnTextName(int num) { return '_' + num.ToString() + "_colname"; }


        /// <summary>
        /// Creates a datatable that matches a DataGrid for this.options
        /// </summary>
        public void BuildTableFromOptions() {
			Clear();
			
			DataColumn c;

			c = new DataColumn("_Event", typeof(string));
			Columns.Add(c);

			c = new DataColumn("_ID", typeof(string));
			Columns.Add(c);

			c = new DataColumn("Group", typeof(string));
			Columns.Add(c);

			c = new DataColumn("_Selected", typeof(bool));
			Columns.Add(c);

			c = new DataColumn("_Visible", typeof(bool));
			Columns.Add(c);

			c = new DataColumn("_IsGroup", typeof(bool));
			Columns.Add(c);

			c = new DataColumn("_ShowEvtOption", typeof(bool));
			Columns.Add(c);

			c = new DataColumn("_Expanded", typeof(bool));
			Columns.Add(c);

			c = new DataColumn("_SetAll", typeof(bool));
			Columns.Add(c);

			// Common field IDs become column names directly, so they must not collide with the
			// fixed column names or the slot names.
			foreach (DataField common_df in options.CommonCols) {
				c = new DataColumn(common_df.FieldID, typeof(bool));
				Columns.Add(c);
			}

			// Each slot i gets three columns; for example, i = 3 gives "_3_visible", "_3" and
			// "_3_colname". MaxGroup must exceed every option's group_idx and be at least every
			// event's option count, or the event-row code below addresses a column that does not
			// exist.
			for (int i = 0; i < options.MaxGroup; ++i) {
				c = new DataColumn(GetColumnVisibleName(i), typeof(bool));
				Columns.Add(c);
				
				c = new DataColumn(GetColumnCheckedName(i), typeof(bool));
				Columns.Add(c);

				c = new DataColumn(GetColumnTextName(i), typeof(string));
				Columns.Add(c);
			}


            // Populate columns
            foreach (EventGroupOption gOption in options) {
                // Group rows are visible and start collapsed; the row is added to Rows first and
                // its cells are filled afterwards.
                DataRow groupRow = NewRow();
                Rows.Add(groupRow);

                groupRow["_ID"] = gOption.group.id;
                groupRow["_Event"] = gOption.group.name;
                groupRow["_Visible"] = true;
                groupRow["_IsGroup"] = true;
                groupRow["_Expanded"] = false;

				groupRow["_Selected"] = gOption.selected;
				groupRow["_SetAll"] = gOption.setAll;
				
				groupRow["Group"] = gOption.group.name;

				// Common-column cells are filled only when commons are not shown on top; otherwise
				// they stay DBNull.
				if (Global.bPutCommonsOnTop == false) {
					foreach (DataField common_df in options.CommonCols) {
						// Unlike the event rows below, this makes no null check, so each group
						// must have an option for every common field.
						ColumnOption option = gOption.FindCommonOption(common_df.FieldID);
						groupRow[common_df.FieldID] = option.selected;
					}
				}
				

				// Slots below the group's option count show its options in order. The remaining
				// slots get an empty label, while their visible and checked cells stay DBNull.
				for (int i = 0; i < options.MaxGroup; ++i) {
					if (i < gOption.options.Count) {
						groupRow[GetColumnVisibleName(i)] = true;
						groupRow[GetColumnCheckedName(i)] = gOption.options[i].selected;
						groupRow[GetColumnTextName(i)] = gOption.options[i].FieldName;
					}
					else {
						groupRow[GetColumnTextName(i)] = "";
					}
				}

				// Populate each Event
				foreach (EventOption eOption in gOption.events) {

					// Event rows start hidden under their collapsed group and carry the event type
					// in _ID in place of a group ID.
					DataRow eRow = NewRow();
					eRow["_ID"] = eOption.et.type;
					eRow["_Event"] = eOption.et.name;
					eRow["_IsGroup"] = false;
					eRow["_ShowEvtOption"] = !Global.bNoEventChecks;
					eRow["_Visible"] = false;
					eRow["_Selected"] = eOption.selected;
					eRow["Group"] = gOption.group.name;

					Rows.Add(eRow);

					if (Global.bPutCommonsOnTop == false) {
						foreach (DataField common_df in options.CommonCols) {
							ColumnOption option = eOption.FindOption(common_df.FieldID);
							if (option != null) {
								eRow[common_df.FieldID] = option.selected;
							}
						}
					}
					
                    // Populate the checkboxes and text
                    foreach (ColumnOption option in eOption.ColumnOptions) {
                        // An option's group_idx places it in the slot of the same index; a
                        // negative index leaves the option out of the slots.
                        string field_id = option.FieldID;
                        int group_idx = option.group_idx;
                        if (group_idx >= 0) {
                            eRow[GetColumnVisibleName(group_idx)] = true;
                            eRow[GetColumnCheckedName(group_idx)] = option.selected;
                        }
                    }
                    // Unset visible cells among the first Count slots become false. For example,
                    // with 3 options where only one has group_idx 1, slots 0 and 2 are set to
                    // false. Slots from Count upward stay DBNull.
                    for (int i = 0; i < eOption.Count; ++i) {
                        string checkboxColumnName = GetColumnVisibleName(i);
                        if (eRow[checkboxColumnName] is System.DBNull) {
                            eRow[checkboxColumnName] = false;
                        }
                    }
                }
            }
        }
    }
}
