/*
 * Builds the user's selection model of audit event groups, event types and their columns from the
 * data descriptor, then turns that selection into SQL text and a remotable selection. The
 * WholeEventSelection constructor wraps each EventGroup in an EventGroupOption and each
 * EventTypeInfo in an EventOption, and counts how many events each field appears in. A field whose
 * count equals the total number of events is treated as common. Each group then moves its common
 * columns out of its option list and links every event column to its group column index. Selection
 * methods set ColumnOption.selected flags, and the query builders collect the selected columns and
 * events into SELECT statements over the all-events view, filtered by an event type IN clause.
 * Global holds shared table names and flags, plus a dataset that is loaded lazily from an XML file
 * chosen by configuration mode.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace WebAuditReport
{
    /// <summary>
    /// Root of the selection model: it owns every group option and answers the questions of which
    /// columns and events are selected and which fields are common.
    /// </summary>
    public class WholeEventSelection
    {
        /// <summary>
        /// Group options in descriptor order; when Global.bPutCommonsOnTop is set, index 0 holds
        /// the synthetic common group that the constructor inserts.
        /// </summary>
        private List<EventGroupOption> m_options = new List<EventGroupOption>();

        /// <summary>
        /// Fields whose occurrence count matched the total number of events; IsCommon, LinkEvents
        /// and PruneCommonColumns all read this list.
        /// </summary>
        public List<DataField> CommonCols;
        /// <summary>
        /// Final value is the largest count of non-common group-level columns in any descriptor
        /// group; the synthetic common group is added after it is computed and is not counted.
        /// </summary>
        public int MaxGroup;
    
        /// <summary>
        /// Holds the table from the latest GetEventTable call; it stays null until that method
        /// runs.
        /// </summary>
        public EventTable dtEvent;

        private OverallReportParams m_param;

        //constructor, it is in synchronize with the database
        public WholeEventSelection(OverallReportParams param)
        {
            m_param = param;

            int nEvents = 0;                                      //records how many events are in total
            Dictionary<string, int> htCommonCandidates = new Dictionary<string, int>(); // candiates for common columns    
            // This first pass gives only a provisional maximum, because options still include
            // common columns at this point; it is recomputed after pruning.
            MaxGroup = 0;

            // gather data from the database
            foreach (EventGroup e in param.DataDescriptor.em.groups)
            {
                EventGroupOption optionGroup = new EventGroupOption(this, e);
                m_options.Add(optionGroup);

                foreach (EventTypeInfo ei in e.events)
                {
                    EventOption option = new EventOption(optionGroup, ei);
                    optionGroup.events.Add(option);
                    nEvents++;

                    // Counts occurrences per FieldID across all events; for example, with 3
                    // events, a field seen in all 3 reaches 3 and becomes common, while one seen
                    // in 2 does not.
                    foreach (ColumnOption co in option.ColumnOptions)
                    {
                        string id = co.FieldID;
                        int val;
                        if (htCommonCandidates.TryGetValue(id, out val))
                            htCommonCandidates[id] = val + 1;
                        else

                            htCommonCandidates[id] = 1;
                    }
                }
                // Builds the group's de-duplicated column list from its events so the provisional
                // maximum can be taken.
                optionGroup.CollectDataFields();
                if (optionGroup.options.Count > MaxGroup)
                    MaxGroup = optionGroup.options.Count;
            }

            // analyze the common columns
            CommonCols = new List<DataField>();
            foreach (KeyValuePair<string, int> kvp in htCommonCandidates)
            {
                // A field is common only if its count equals the event total; when there are no
                // events, there are no candidates and CommonCols stays empty.
                if (kvp.Value == nEvents)
                    CommonCols.Add(param.DataDescriptor.dfm.FindFromID(kvp.Key));
            }
            // Reset because pruning shrinks every group's options; this second pass must follow
            // the CommonCols fill, since pruning and linking both consult IsCommon.
            MaxGroup = 0;
            foreach (EventGroupOption optionGroup in m_options)
            {
                // Pruning must run before linking so that the group_idx values set by LinkEvents
                // index the pruned options list.
                optionGroup.PruneCommonColumns();
                optionGroup.LinkEvents();
                if (optionGroup.options.Count > MaxGroup)
                    MaxGroup = optionGroup.options.Count;
            }

            // make a COMMON group on top
            if (Global.bPutCommonsOnTop)
            {
                // The synthetic group has no events; its group-level options are exactly the
                // common fields.
                EventGroup commonEvents = new EventGroup(Global.CommonGroupID, "GLOBAL_VAR_COMMON_GROUP_NAME");
                EventGroupOption commonOptions = new EventGroupOption(this, commonEvents);
                // Inserted at index 0 so SelectAllCommons and the indexer can reach the common
                // group at a fixed position.
                m_options.Insert(0, commonOptions);
                foreach (DataField df in CommonCols)
                {
                    ColumnOption co = new ColumnOption(commonOptions, df);
                    commonOptions.options.Add(co);
                }
            }
        }

        //find the group by its id
        public EventGroupOption Find(string id)
        {
            // Linear search that returns the first group whose id matches, or null when none does.
            foreach (EventGroupOption optionGroup in m_options)
            {
                if (optionGroup.group.id.Equals(id))
                    return optionGroup;
            }
            return null;
        }

        //check if a field is common on all events
        public bool IsCommon(DataField df)
        {
            // Compares by FieldID rather than by reference, so a DataField instance from any event
            // or group counts as common.
            return CommonCols.Find(delegate(DataField f) { return f.FieldID == df.FieldID; }) != null;
        }

        //select all options
        public void SelectAllCommons()
        {
            // With the common group on top, selecting its columns covers every common field;
            // otherwise each group selects its own commons and its events' commons.
            if(Global.bPutCommonsOnTop)
                m_options[0].SelectAllColumns();
            else
            {
                foreach (EventGroupOption optionGroup in m_options)
                    optionGroup.SelectAllCommons();
            }
        }

        /// <summary>
        /// A public GetEnumerator lets callers iterate the groups with foreach, in m_options order.
        /// </summary>
        public IEnumerator<EventGroupOption> GetEnumerator()
        {
            return m_options.GetEnumerator();
        }

        public EventGroupOption this[int i]
        {
            get
            {
                return m_options[i];
            }
        }

        //generate an event table, the top part of the report
        //this is the broken down table for each column and event type
        public EventTable GetEventTable()
        {
            // Replaces any previously built table on every call.
            dtEvent = new EventTable(this);
            dtEvent.BuildTableFromOptions();
            return dtEvent;
        }

        // select availableColumns and unselect others
        // if the column is in the ReportParams of a saved report, but the column
        // is no longer available due to various reasons, for example, select a report
        // with FileIO fields selected of a audit directory. But after change the audit directory
        // to some other directories, the FileIO fields are no longer available. So we need to do some
        // work here.
        // Always returns true
        public bool selectAvailableColumns(List<String> availableColumns)
        {
            // Unavailable columns are always cleared; available ones are set only when
            // default_view is true, and any others keep their previous state. Both group-level and
            // event-level options are visited.
            foreach (EventGroupOption optionGroup in m_options)
            {
                foreach (ColumnOption co in optionGroup.options)
                {
                    if (availableColumns.Contains(co.FieldID))
                    {
                        if (co.DataField.default_view)
                            co.selected = true;
                    }
                    else // not available
                        co.selected = false;
                }

                foreach (EventOption eo in optionGroup.events)
                {
                    foreach (ColumnOption co in eo.ColumnOptions)
                    {
                        if (availableColumns.Contains(co.FieldID))
                        {
                            if (co.DataField.default_view)
                                co.selected = true;
                        }
                        else // not available
                            co.selected = false;
                    }
                }
            }
            return true;
        }

        //gather all selected options into a big list
        //this is used to generate the event table at the top of the report
        public List<DataField> GetAllSelectedColumns(ReportGridColumnState colState)
        {
            // Group-level options are collected before each group's event-level options, in group
            // order, and duplicates by FieldID keep the first occurrence.
            List<DataField> cols = new List<DataField>();
            foreach (EventGroupOption optionGroup in m_options)
            {
                foreach (ColumnOption co in optionGroup.options)
                {
                    if (co.selected)
                    {
                        int index = cols.FindIndex(delegate(DataField d) { return d.FieldID == co.FieldID; });
                        if (index == -1)
                            cols.Add(co.DataField);
                    }
                }
                foreach (EventOption option in optionGroup.events)
                {
                    foreach (ColumnOption co in option.ColumnOptions)
                        {
                            if (co.selected)
                            {
                                int index = cols.FindIndex(delegate(DataField d) { return d.FieldID == co.FieldID; });
                                if (index == -1)
                                    cols.Add(co.DataField);
                            }
                        }
                }
            }

            // Orders columns by their position in the client's column order; a field missing from
            // that order gets index -1 and sorts first. List.Sort is not stable, so ties may end
            // up reordered.
            if (colState != null) // sort by client column order, 
            {
                List<string> columnOrder = colState.GetColumnOrder();
                cols.Sort(delegate(DataField left, DataField right) {
                    return columnOrder.IndexOf(left.FieldID).CompareTo(columnOrder.IndexOf(right.FieldID)); });
            }
            return cols;
        }

        /// <summary>
        /// Adds the common group's columns plus every column of a selected event, ignoring column
        /// selected flags and de-duplicating by FieldID.
        /// </summary>
        public List<DataField> GetAllAvailableColumns()
        {
            List<DataField> cols = new List<DataField>();
            foreach (EventGroupOption optionGroup in m_options)
            {
                // Only the group whose id equals CommonGroupID contributes its group-level
                // options; the other groups contribute through their selected events only.
                if (optionGroup.group.id == Global.CommonGroupID)
                {
                    foreach (ColumnOption co in optionGroup.options)
                    {
                        int index = cols.FindIndex(delegate(DataField d) { return d.FieldID == co.FieldID; });
                        if (index == -1)
                            cols.Add(co.DataField);
                    }
                }

                foreach (EventOption option in optionGroup.events)
                    {
                        if (option.selected)
                        {
                            foreach (ColumnOption co in option.ColumnOptions)
                            {
                                int index = cols.FindIndex(delegate(DataField d) { return d.FieldID == co.FieldID; });
                                if (index == -1)
                                    cols.Add(co.DataField);
                            }
                        }
                    }
            }
            return cols;
        }

        /// <summary>
        /// Returns the selected event types in group order; the synthetic common group has no
        /// events, so it adds nothing.
        /// </summary>
        public List<EventTypeInfo> GetAllSelectedEvents()
        {
            List<EventTypeInfo> events = new List<EventTypeInfo>();
            foreach (EventGroupOption optionGroup in m_options)
            {
                foreach (EventOption option in optionGroup.events)
                {
                    if (option.selected)
                        events.Add(option.et);
                }
            }
            return events;
        }

        //return "event_type IN (1,2,...)"
        private void AppendInClause(StringBuilder sb, List<EventTypeInfo> listEvents)
        {
            // Builds text such as "audit_event.event_type IN (a, b)", where each value is the
            // integer value of the EventType enum.
            sb.Append(Global.EventTypeCol + " IN (");
            foreach (EventTypeInfo e in listEvents)
            {
                // The first entry of the list gets no leading separator.
                if ((object)e != (object)listEvents[0])
                    sb.Append(", ");
                sb.Append( ((int)e.type).ToString());

                // A selected delete-entry event also pulls modify-DACL rows into the same filter.
                if (e.type == EventType.AUDITEVT_DELETE_ENTRY)
                {
                    sb.Append(", "+ (((int)EventType.AUDITEVT_MODIFY_DACL).ToString()));
                }
            }
            sb.Append(")");
        }

        // parse out the selected fields and selected events to figure out the SQL to retrieve the data
        public string GetSqlSelect()
        {
            // Returns an empty string when no column is selected; with no selected events, the
            // WHERE clause becomes 0=0, which matches every row of the view.
            List<DataField> cols = this.GetAllSelectedColumns(null);
            List<EventTypeInfo> events = this.GetAllSelectedEvents();
            if (cols.Count == 0)
                return string.Empty;  // do what the else clause did

            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            // Each column contributes its own select argument, so the shape of each expression is
            // decided by DataField.GetSelectArgument.
            foreach (DataField df in cols)
            {
                if ((object)df != (object)cols[0])
                    sb.Append(", ");
                sb.Append(df.GetSelectArgument());
            }

            sb.Append(" FROM " + Global.AllView);
            sb.Append(" WHERE ");
            if (events.Count != 0)
                AppendInClause(sb, events);
            else
                sb.Append(" 0=0 ");  // do what the else clause did

            return sb.ToString();
        }

        /// <summary>
        /// Collects distinct table names, in first-seen order, from the given fields, leaving out
        /// the common audit table.
        /// </summary>
        private List<string> GetTablesForAllFields(List<DataField> listCols)
        {
            List<string> ret = new List<string>();
            foreach (DataField df in listCols)
            {
                foreach (string s in df.Tables)
                {
                    if (s != Global.CommonTable && !ret.Contains(s))
                        ret.Add(s);
                }
            }
            return ret;
        }

        /// <summary>
        /// Uses the same FROM and WHERE as GetSqlSelect but returns only COUNT(*); it still returns
        /// an empty string when no column is selected.
        /// </summary>
        public string GetSqlSelectCount()
        {
            List<DataField> cols = this.GetAllSelectedColumns(null);
            List<EventTypeInfo> events = this.GetAllSelectedEvents();
            if (cols.Count == 0)
                return string.Empty;  // do what the else clause did

            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT COUNT(*)");

            sb.Append(" FROM " + Global.AllView);
            sb.Append(" WHERE ");
            if(events.Count != 0)
                AppendInClause(sb, events);
            else
                sb.Append(" 0=0 ");  // do what the else clause did

            return sb.ToString();
        }

        /// <summary>
        /// Columns come from the caller and events from the current selection; each row gets a
        /// ROW_NUMBER rank aliased Cur_Rank_, which a caller can use to page through the derived
        /// table.
        /// </summary>
        public string GetSqlSelectCustomPagedDerivedTable(List<DataField> selectedCols, string primarySortCol, bool primaryIsDesc,
                                                          string secondarySortCol, bool secondaryIsDesc)
        {
            List<EventTypeInfo> events = this.GetAllSelectedEvents();
            if (selectedCols.Count == 0)
                return string.Empty;  // do what the else clause did

            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");

            DataField primarySortedColField = null;
            DataField secondarySortedColField = null;
            // Sort columns are matched by FieldID among the selected columns only; a primary sort
            // field that is not found falls back to the first selected column, and a secondary one
            // that is not found is dropped.
            foreach (DataField df in selectedCols)
            {
                if ((object)df != (object)selectedCols[0])
                    sb.Append(", ");
                sb.Append(df.GetSelectArgument());

                if (df.FieldID == primarySortCol)
                    primarySortedColField = df;
                if (df.FieldID == secondarySortCol)
                    secondarySortedColField = df;
            }

            string sortedColumnArgument = null;
            string sortedColumnArgument2 = null;
            if (primarySortedColField != null)
                sortedColumnArgument = primarySortedColField.GetRowNumberArgument();
            else
                sortedColumnArgument = selectedCols[0].GetRowNumberArgument();
            if (secondarySortedColField != null)
                sortedColumnArgument2 = secondarySortedColField.GetRowNumberArgument();

            sb.Append(", ");
            // For example, with a primary field sorted descending and no secondary field, this
            // emits "ROW_NUMBER() OVER(ORDER BY <arg> DESC) AS Cur_Rank_", where <arg> comes from
            // GetRowNumberArgument.
            if (secondarySortedColField == null)
            {
                sb.AppendFormat("ROW_NUMBER() OVER(ORDER BY {0} {1}) AS {2}",
                                 sortedColumnArgument, primaryIsDesc ? "DESC" : "ASC", "Cur_Rank_");
            }
            else
            {

                sb.AppendFormat("ROW_NUMBER() OVER(ORDER BY {0} {1},{2} {3}) AS {4}",
                                 sortedColumnArgument, primaryIsDesc ? "DESC" : "ASC", sortedColumnArgument2, secondaryIsDesc ? "DESC" : "ASC", "Cur_Rank_");
            }


            // The filter matches the other query builders, so the paged rows agree with
            // GetSqlSelectCount.
            sb.Append(" FROM " + Global.AllView);
            sb.Append(" WHERE ");
            if(events.Count != 0)
                AppendInClause(sb, events);
            else
                sb.Append(" 0=0 ");  // do what the else clause did

            return sb.ToString();
        }


        // convert the user selection to a remotable data structure so we can send to the AE server to retrieve the XML audit file
        public AuditRemoting.RemotableWholeEventSelection getRemotableWholeEventSelection()
        {
            // Sends raw event type integers; unlike AppendInClause, no modify-DACL type is added
            // for delete-entry events.
            List<int> eventTypes = new List<int>();
            List<EventTypeInfo> events = this.GetAllSelectedEvents();
            foreach (EventTypeInfo et in events)
            {
                eventTypes.Add((int)et.type);
            }

            // Columns are taken in selection order, since no client column state is passed.
            List<DataField> cols = this.GetAllSelectedColumns(null);
            List<AuditRemoting.RemotableDataField> remotableFields = new List<AuditRemoting.RemotableDataField>();
            foreach (DataField df in cols)
            {
                remotableFields.Add(df.getRemotableDataField());
            }

            return new AuditRemoting.RemotableWholeEventSelection(eventTypes, remotableFields);
        }
    }

    /// <summary>
    /// Option node for one event group: options holds its unique non-common columns, commons holds
    /// the common ones removed by pruning, and events holds one option per event type.
    /// </summary>
    public class EventGroupOption
    {
        public WholeEventSelection parent;
        public EventGroup group;
        public List<ColumnOption> options;
        public List<EventOption> events;
        public CommonOptions commons;
        public bool selected;
        /// <summary>
        /// Set to true only by SelectAllColumns within the code shown.
        /// </summary>
        public bool setAll;
        /// <summary>
        /// After PruneCommonColumns runs, this counts only non-common group-level columns.
        /// </summary>
        public int nColumns
        {
            get { return options.Count; }
        }
        public EventGroupOption(WholeEventSelection p, EventGroup g)
        {
            parent = p;
            group = g;
            options = new List<ColumnOption>();
            events = new List<EventOption>();
            commons = new CommonOptions(this);
            selected = false;
            setAll = false;
        }

        public void CollectDataFields()
        {
            // Clearing first makes rebuilding repeatable; each field gets a new ColumnOption owned
            // by this group, separate from the event-level option objects.
            options.Clear();
            foreach (EventOption d in events)
            {
                foreach (ColumnOption f in d.ColumnOptions)
                    AddUniqueColumnOption(new ColumnOption(this, f.DataField));
            }
        }
        /// <summary>
        /// Returns the index of an option with the same FieldID if one exists, otherwise appends
        /// the option and returns its new index, so no FieldID is ever listed twice.
        /// </summary>
        public int AddUniqueColumnOption(ColumnOption co)
        {
            int existing = FindOptionIndex(co.FieldID);
            if (existing != -1)
                return existing;
            options.Add(co);
            return FindOptionIndex(co.FieldID);
        }
        public int FindOptionIndex(string id)
        {
            return options.FindIndex(delegate(ColumnOption c) { return c.FieldID == id; });
        }
        public ColumnOption FindOption(string id)
        {
            foreach (ColumnOption option in options)
            {
                if (option.FieldID == id)
                    return option;
            }
            return null;
        }
        public EventOption FindEvent(string et)
        {
            foreach (EventOption event_option in events)
            {
                // Matches on the enum name string, such as "AUDITEVT_DELETE_ENTRY", not on its
                // integer value.
                if (event_option.et.type.ToString().Equals(et))
                {
                    return event_option;
                }
            }
            return null;
        }

        public ColumnOption FindCommonOption(string id)
        {
            foreach (ColumnOption option in commons)
            {
                if (option.FieldID == id)
                    return option;
            }
            return null;
        }
        /// <summary>
        /// Common columns get group_idx -1; any other column gets its index in the pruned options
        /// list, or -1 if it is absent there.
        /// </summary>
        public void LinkEvents()
        {
            foreach (EventOption eo in events)
                foreach (ColumnOption co in eo.ColumnOptions)
                    if (parent.IsCommon(co.DataField))
                    {
                        co.iscommon = true;
                        co.group_idx = -1;
                    }
                    else
                    {
                        co.iscommon = false;
                        co.group_idx = FindOptionIndex(co.FieldID);
                    }
        }
        private bool IsCommon(ColumnOption co)
        {
            return parent.IsCommon(co.DataField);
        }
        public void PruneCommonColumns()
        {
            // The common options are gathered before removal so that commons can be reset with
            // exactly the columns that are then removed from options.
            List<ColumnOption> list = options.FindAll(IsCommon);
            commons.Reset(list);
            options.RemoveAll(IsCommon);
        }
        public void SelectAllCommons()
        {
            foreach (ColumnOption co in commons)
                co.selected = true;
            foreach (EventOption option in events)
                option.SelectAllCommons();
        }

        //used by the PROPERTIES page to select all columns
        public void SelectAllColumns()
        {
            // Selects commons, group-level options and every event's columns, and records that all
            // were set.
            setAll = true;
            foreach (ColumnOption co in commons)
                co.selected = true;
            foreach (ColumnOption co in options)
                co.selected = true;
            foreach (EventOption e in events)
                e.SelectAllColumns();
        }

        /// <summary>
        /// Only group-level options are affected, and a column must be both autoselected and in the
        /// default view; the unselect counterpart below clears on autoselected alone.
        /// </summary>
        public void SelectAllAutoSelectedColumns()
        {
            foreach (ColumnOption coo in options)
            {
                if (coo.DataField.autoselected && coo.DataField.default_view)
                    coo.selected = true;
            }
        }

        public void UnselectAllAutoSelectedColumns()
        {
            foreach (ColumnOption coo in options)
            {
                if (coo.DataField.autoselected)
                    coo.selected = false;
            }
        }
    }

    /// <summary>
    /// Describes one event type: its group, up to five source tables, the columns excluded from
    /// them and the data fields that result.
    /// </summary>
    [Serializable]
    public class EventTypeInfo
    {
        public EventType type;
        public EventGroup group;
        public String[] table;
        public List<DataField> dfs;
        DataFieldManager m_dfm;
        /// <summary>
        /// The localization key is built from the enum name, for example
        /// "event_property_AUDITEVT_DELETE_ENTRY_name".
        /// </summary>
        public String name
        {
            get { return lString.localize("event_property_" + type + "_name"); }
        }
        public String description
        {
            get { return lString.localize("event_property_" + type + "_description"); }
        }

        /// <summary>
        /// Raw tokens from the comma-split exclusion string; whitespace is kept here and trimmed
        /// only when compared.
        /// </summary>
        public List<String> ExcludedList = new List<String>();

        //construct from the file
        //name: name string, table*: valid ones precided by "1" if selected by the default set, table: 0 if not be selected
        public EventTypeInfo(DataFieldManager dfm, EventType type, String name, EventGroup event_group, String table1, String table2, String table3, String table4, String table5, String description, String excludedcolumns)
        {
            m_dfm = dfm;
            this.type = type;
            group = event_group;
            table = new String[5];
            // Empty table names become null so that ObtainDataFields skips those slots.
            table[0] = (table1.Length > 0) ? table1 : null;
            table[1] = (table2.Length > 0) ? table2 : null;
            table[2] = (table3.Length > 0) ? table3 : null;
            table[3] = (table4.Length > 0) ? table4 : null;
            table[4] = (table5.Length > 0) ? table5 : null;

            // For example, "a, b" yields "a" and " b", and the trim in ObtainDataFields still lets
            // " b" match field b.
            if (excludedcolumns.Length > 0)
            {
                string[] tokens = excludedcolumns.Split(',');
                ExcludedList.AddRange(tokens);
            }
            dfs = new List<DataField>();
            // This must run last, because it reads m_dfm, table and ExcludedList, which are all
            // set above.
            ObtainDataFields();
        }

        /// <summary>
        ///  Look up the corresponding columns for this event
        ///  currently, the mapping is 1:1 to table
        /// </summary>
        public void ObtainDataFields()
        {
            //always append the common table
            dfs.AddRange(m_dfm.GetFieldsByTable(Global.CommonTable));
            // Exclusions apply only to the five event tables, never to the common table fields
            // added first.
            for (int i = 0; i < 5; i++)
            {
                String tbl = table[i];
                if (tbl != null)
                {
                    //with exclusion
                    List<DataField> list = m_dfm.GetFieldsByTable(tbl);
                    List<DataField> filteredList = new List<DataField>();
                    foreach (DataField df in list)
                    {
                        // Matches trimmed exclusion tokens against FieldID.
                        if (!ExcludedList.Exists(delegate(string item) { return item.Trim() == df.FieldID; }))
                            filteredList.Add(df);
                    }
                    dfs.AddRange(filteredList);

                }
            }
        }
    }

    /// <summary>
    /// Process-wide mutable settings and names shared by the selection model and the query
    /// builders.
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// When true, the constructor adds a synthetic common group at index 0, and
        /// SelectAllCommons selects through that group.
        /// </summary>
        public static bool bPutCommonsOnTop = true;
        public static bool bNoEventChecks = true; // By default, set this to TRUE which makes the preview screen has no CheckBoxes
        public static bool bUseCAGroup = true;

        public static string CommonTable = "audit_event";
        public static String CommonID = "event_id";

        public static string AllView = "all_events";
        public static string EventTypeCol = "audit_event.event_type";
        public static string EventTimeCol = "event_time";
        public static string TrusteeCol = "trustee";
        public static string CommonGroupID = "COMMON";


        private static string XmlDataSetFile = "App_Data/webaudit.xml";
        private static string XmlCloudDataSetFile = "App_Data/webaudit_cloud.xml";

        public static string audit_table_path = "App_Data/audit_tables";

        // for report column
        public static int DefaultReportColumnWidth = 150;

        private static WebAuditDataSet _ds;
        public readonly static string SpaceString = "__SPACE__";  // __SPACE__ is chosen because it is less likely to conflict with other existing report names


        /// <summary>
        /// Loaded on first access and cached for later reads.
        /// </summary>
        public static WebAuditDataSet ds
        {
            get
            {
                if (_ds == null)
                    InitDS();
                return _ds;
            }
        }

        /// <summary>
        /// application path
        /// </summary>
        public static String AppPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>
        /// for URL querystring parameter, space char is not permitted. This will translate them to the
        /// agreed value on both end
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string EncodeSpace(string s)
        {
            // For example, "My Report" becomes "My__SPACE__Report", and DecodeSpace turns it back.
            return s.Replace(" ", SpaceString);
        }

        public static string DecodeSpace(string s)
        {
            return s.Replace(SpaceString, " ");
        }

        private static void InitDS()
        {
            WebAuditDataSet dataSet = new WebAuditDataSet();
            LoadDSFromXml(dataSet);
            // Assigned only after ReadXml succeeds, so a failed load leaves _ds null and the next
            // access tries again.
            _ds = dataSet;
        }

        /// <summary>
        /// app path of the dataset xml file
        /// </summary>
        private static String DatasetXmlPath
        {
            get {
                // HCI mode reads the cloud dataset file; every other mode reads the default one.
                // Both paths are relative to the application base directory.
                if (AuditCommon.Settings.Configuration.Mode == AuditCommon.Settings.Mode.HCI)
                {
                    return AppPath + XmlCloudDataSetFile;
                }
                else 
                {
                    return AppPath + XmlDataSetFile;
                }
            }
        }

        //init ds from xml file
        private static void LoadDSFromXml(WebAuditDataSet dataSet)
        {
            dataSet.ReadXml(DatasetXmlPath);
        }
 

    }
}
