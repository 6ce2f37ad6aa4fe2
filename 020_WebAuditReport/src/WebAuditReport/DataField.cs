using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using ComponentArt.Web.UI;
using System.Xml.XPath;
using System.IO;
using System.Resources;
using System.Web;
using AuditRemoting;

namespace WebAuditReport {
	/// <summary>
	/// Describes one report column; the same FieldID can appear in several tables, and every table
	/// it occurs in is collected in tables.
	/// </summary>
	public class DataField {
		public string Name { 
			get {
				// The display name and description come from localized resources keyed by FieldID;
				// the name and description passed to the constructor are not stored.
				return lString.localize(string.Format("column_property_{0}_name", FieldID));
			} }
		public string Description {
			get {
				return lString.localize(string.Format("column_property_{0}_description", FieldID));
			}
		}
		public string FieldID;
		public bool viewable;
		public bool constrainable;
		public DataFieldType type;
		public bool default_view;
		public bool autoselected;
		public int width;
		public readonly DisplayFilter DisplayFilter;
		
		private List<string> tables;

		public void addTable(string table) {
			// Null, empty and duplicate table names are ignored, so the list holds each table at
			// most once.
			if (!string.IsNullOrEmpty(table) && !tables.Contains(table)) {
				tables.Add(table);
			}
		}

		public bool UsesTable(string table) {
			// This comparison is case-sensitive, unlike the ID lookup in FindFromID.
			return tables.Contains(table);
		}

		public IEnumerable<string> Tables {
			get {
				return this.tables;
			}
		}

        /// <summary>
        /// Statement to put in a WHERE clause.
        /// </summary>
		public string GetWhereArgument() {
			return FieldID;
		}

		public string GetSelectArgument() {
			return FormatSQLColumn();
		}

		public string GetRowNumberArgument() {
			return FormatSQLColumn();
		}

		// constructors
		public DataField(DataFieldType type, string id, string name, bool viewable, bool constrainable, bool default_view, int width, DisplayFilterType dfilter_type, string description, bool autoselected) {
			this.type = type;
			this.FieldID = id;
			this.viewable = viewable;
			this.constrainable = constrainable;
			this.default_view = default_view;
			this.width = width;
			this.autoselected = autoselected;

			this.DisplayFilter = DisplayFilter.GetFilter(dfilter_type);

			// The list must exist before addTable or UsesTable is called, or they throw.
			tables = new List<string>();
		}

		/// <summary>
		/// Returns the SQL column name of this field.
		/// </summary>
		private string FormatSQLColumn() {			
			return FieldID;
		}
		
		public RemotableDataField getRemotableDataField()
		{
            /* Oracle does not treat NCLOBs, CLOBS and BLOBs as varchar or int types, so they have to be handled separate, throughout the report
             * generation process, as they otherwise won't properly be retrieved from the database. This info on them is stored in the
             * RemotableDataFieldNCLOB, RemotableDataFieldBLOB and RemotableDataFieldCLOB classes, which derive from RemotableDataField.*/
			if (RemotingInterface.DatabaseIsOracle) {
				// The match on FieldID is case-sensitive, so the IDs must be lower case; fields
				// read from the database are lowered in RetrieveFieldsFromDBTable.
				switch (FieldID) {
                    /*The following fields use NCLOB type entries:*/
					case "custom_reason_data":
					case "pset_prop_list":
					case "prop_data":
					case "old_filter_expr":
					case "new_filter_expr":
					case "ann_text":
					case "search_text":
					case "reason":
					case "comment_text":
						return new RemotableDataFieldNCLOB(FieldID, tables);
                    /*The following fields use CLOB type entries:*/
					case "rect_info":
						return new RemotableDataFieldCLOB(FieldID, tables);
                    /*The following fields use BLOB type entries:*/
					case "old_sec_desc":
					case "new_sec_desc":
						return new RemotableDataFieldBLOB(FieldID, tables);
                    /*Otherwise, it's not one of these Oracle-specific types and all remaining records can
                    be treated as standard records:*/
					default:
						return new RemotableDataField(FieldID, tables);
				}
			}
            /* If we're not using Oracle, all remaining records are of the standard record type:*/ 
			return new RemotableDataField(FieldID, tables);
		}


	}

    // manages the data fields
    public class DataFieldManager {
        private List<DataField> m_fields = new List<DataField>();

        public DataFieldManager(string repo) {
            Init(repo);
        }

        public System.Collections.Generic.IEnumerator<DataField> GetEnumerator() {
            return m_fields.GetEnumerator();
        }

        public bool Init(string repo) {
            // Declared fields are loaded first so that they keep their configured type, width and
            // filter. Columns read from the database later only add table names to a field that
            // already exists.
            ReadAllDeclaredDataFields();
			ReadAllDataFields(Global.AppPath + Global.audit_table_path, repo);
			return true;
        }

        public bool ReadAllDeclaredDataFields() {
			WebAuditDataSet.column_propertyDataTable dataTable = 
				Global.ds.column_property;
			
			foreach (WebAuditDataSet.column_propertyRow row in dataTable) {
				string constraint_str = row.constraint_type;
				// Enum.Parse throws if constraint_type does not exactly name a DataFieldType
				// member.
				DataFieldType dfType = (DataFieldType)Enum.Parse(typeof(DataFieldType), constraint_str);
				string filter_str = row.disp_filter;

				DisplayFilterType dfilter_type = DisplayFilterType.NULL;
				// A missing or empty disp_filter leaves the field without a display filter.
				if (filter_str != null && filter_str.Length > 0)
					dfilter_type = (DisplayFilterType)Enum.Parse(typeof(DisplayFilterType), filter_str);

				DataField df = new DataField(
					dfType,
					row.id,
					row.name,
					row.viewable,
					row.constrainable,
					row.default_view,
					row.width,
					dfilter_type,
					row.description,
					row.autoselected);
				UpdateDataField(df);
			}
			
			return true;
		}

		/// <summary>
		/// Read the list of all DB tables and updates all of them
		/// </summary>
		public bool ReadAllDataFields(string listfile, string repo) {
			// Only I/O errors while reading the table list are turned into false; errors raised by
			// the remote service or by unexpected column types still propagate.
			try {
				List<string> sqltables = new List<string>();

				//read the list of tables of all kinds
				using (StreamReader r = new StreamReader(listfile)) {
					string table1 = null;
					while ((table1 = r.ReadLine()) != null)
						sqltables.Add(table1);
				}

				//retrieving field information from SQL tables
				RetrieveFieldsFromDBTables(sqltables, repo);

				return true;
			} 
			catch (IOException) {
				return false;
			}
		}

		public int RetrieveFieldsFromDBTables(List<string> tables, string repo) {
			// With no repositories configured, no tables are queried and no fields are added.
			if (RemotingInterface.GetRepositories().Count == 0)
				return 0;
			
			int count = 0;
			foreach (string table in tables) {
				count += RetrieveFieldsFromDBTable(table, repo);
			}
			return count;
		}

        public int RetrieveFieldsFromDBTable(string table, string repo) {
            int count = 0;
            DataTable allCols = AuditRemoting.Client.GetReportingObject().GetTableColumns(repo, table);
            foreach (DataColumn dataCol in allCols.Columns) {
                // Column names are lowered so that the IDs match the lower-case cases in
                // getRemotableDataField.
                string col = dataCol.ColumnName.ToLower();
                //read the type of the field
                DataFieldType type = DataFieldType.NULL;
                //read the type of the column from the datacolumn datatype:
                
                /* The .NET type of the column is mapped as follows:
                 *      short/int/long/byte/decimal      :       DataFieldType.NUMERIC
                 *      string                           :       DataFieldType.STRING
                 *      DateTime                         :       DataFieldType.DATETIME
                 *      bool                             :       DataFieldType.BOOLEAN
                 *      byte[]                           :       DataFieldType.BINARY
                 */
                if (dataCol.DataType == typeof(Int16) || dataCol.DataType == typeof(Int32) || dataCol.DataType == typeof(Int64) || dataCol.DataType == typeof(Byte) 
                    || dataCol.DataType == typeof(Decimal))
                    type = DataFieldType.NUMERIC;
                else if (dataCol.DataType == typeof(string))
                    type = DataFieldType.STRING;
                else if (dataCol.DataType == typeof(DateTime)) 
                    type = DataFieldType.DATETIME;
                else if (dataCol.DataType == typeof(Boolean))
                    type = DataFieldType.BOOLEAN;
                //byte[] corresponds to VarBinary/Binary/Blob
                else if (dataCol.DataType == typeof(byte[]))
                    type = DataFieldType.BINARY;
                else
                    throw new Exception(lString.localize("DATAFIELDMANAGER_CS_ERROR_UNEXPECTED_DATATYPE") + " " + dataCol.DataType.ToString());

                //add this field
                if (type != DataFieldType.NULL) {
                    // Fields found only in the database are viewable and constrainable, but are
                    // not in the default view and are not autoselected.
                    DataField df = new DataField(type, col, col, true, true, false, Global.DefaultReportColumnWidth, DisplayFilterType.NULL, 
                        lString.localize("DATAFIELDMANAGER_CS_PROGRAMMER_MSG"), false);
                    df.addTable(table);
                    // The count only includes fields that were new; a column already known from
                    // another table or from the declared set is not counted.
                    if (this.UpdateDataField(df))
                        count++;
                }
            }
            
            return count;
        }

        /// <summary>
        /// Adds a field to the Fields dictionary.  
        /// If it already exists, the tables in df will be added to the existing field.
        /// </summary>
		public bool UpdateDataField(DataField df) {
			// A match on ID ignores case, so "Reason" and "reason" are merged into one field, and
			// the first one added keeps its settings.
			DataField existingField = this.FindFromID(df.FieldID);
			if (existingField == null) {
				m_fields.Add(df);
				return true;
			}
			else {
				foreach (string table in df.Tables)
					existingField.addTable(table);
				return false;
			}
		}

		public DataField FindFromID(string id) {
			foreach (DataField df in m_fields) {
				// This is a linear scan, so each lookup costs O(n) over all known fields.
				if (string.Equals(df.FieldID, id, StringComparison.InvariantCultureIgnoreCase)) {
					return df;
				}
			}
			return null;
		}

        public List<DataField> GetFieldsByTable(string table) {
            List<DataField> fields = new List<DataField>();
            foreach (DataField df in m_fields) {
                if (df.UsesTable(table))
                    fields.Add(df);
            }
            return fields;
        }
    }
}
