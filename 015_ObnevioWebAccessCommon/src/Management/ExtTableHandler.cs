/*
 * Exposes the external table definitions of the repository session as WebExtTable objects and lets
 * callers list, read, create, edit and delete them. Create and edit share one mapping: the
 * database name is written only for non-Oracle tables, and a leading schema prefix is stripped
 * from the table name. GetTableView opens a connection on the same session and returns a grid of
 * column names followed by up to PAGELEGNTH rows of text values. HasManageExtTablePrivilege
 * reports whether the session holds the ManageExternalTable privilege.
 */
using System.Collections.Generic;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Data;
using System.Data;
using System;

namespace Obnevio.WebAccess.Common.Management
{
    public class ExtTableHandler : IExtTable
    {
        /// <summary>
        /// Maximum number of data rows GetTableView returns, not counting the header row.
        /// </summary>
        private const int PAGELEGNTH = 1000;
        /// <summary>
        /// Repository error code that GetAllExtTables treats as skippable.
        /// </summary>
        private const int TableNotFoundErrorCode = 9409;
        private WARepository repo;

        internal ExtTableHandler(WARepository repo)
        {
            this.repo = repo;
        }

        #region IExtTable Members

        /// <summary>
        /// A table whose fields or column list raise an ObnevioRepositoryException with
        /// TableNotFoundErrorCode is left out of the result; any other error code is rethrown.
        /// </summary>
        public WebExtTable[] GetAllExtTables()
        {
            List<WebExtTable> tables = new List<WebExtTable>();
            foreach (ILfExternalTableInfo eti in LfExternalTable.EnumAll(repo.Session))
            {
                LfExternalTableInfo tableInfo = (LfExternalTableInfo)eti;
                try
                {
                    WebExtTable table = new WebExtTable();
                    table.ID = tableInfo.Id;
                    table.Name = tableInfo.ObnevioName;
                    table.DatabaseName = tableInfo.Database;
                    table.Schema = tableInfo.Schema;
                    table.TableName = tableInfo.Table;
                    table.Columns = tableInfo.GetColumns();
                    tables.Add(table);
                }
                catch (ObnevioRepositoryException ex)
                {
                    if (ex.ErrorCode != TableNotFoundErrorCode)
                    {
                        throw;
                    }
                }
            }
            return tables.ToArray();
        }

        public int CreateExtTable(WebExtTable table)
        {
            LfExternalTableInfo info = new LfExternalTableInfo
            {
                Session = (Session)repo.Session,
                ObnevioName = table.Name,
                Schema = table.Schema
            };
            if (!table.IsOracle)
            {
                info.Database = table.DatabaseName;
            }
            // Strips a leading schema segment when CompareTo finds it equal to table.Schema, e.g.
            // schema "sales" turns "sales.orders.v2" into "orders.v2". This also changes TableName
            // on the caller's table object.
            string[] strArray = table.TableName.Split(new char[] { '.' });
            if (((strArray.Length > 1) && (strArray[0].CompareTo(table.Schema) == 0)))
            {
                table.TableName = string.Join(".", strArray, 1, strArray.Length - 1);
            }
            info.Table = table.TableName;
            info.Save();
            return info.Id;
        }

        /// <summary>
        /// Applies the same field mapping and schema-prefix stripping as CreateExtTable to the
        /// stored definition before saving it.
        /// </summary>
        public void EditExtTableById(int id, WebExtTable table)
        {
            LfExternalTableInfo info = LfExternalTable.GetInfo(id, repo.Session);
            info.ObnevioName = table.Name;
            info.Schema = table.Schema;
            if (!table.IsOracle)
            {
                info.Database = table.DatabaseName;
            }
            string[] strArray = table.TableName.Split(new char[] { '.' });
            if (((strArray.Length > 1) && (strArray[0].CompareTo(table.Schema) == 0)))
            {
                table.TableName = string.Join(".", strArray, 1, strArray.Length - 1);
            }
            info.Table = table.TableName;
            info.Save();
        }

        public WebExtTable GetExtTableById(int id)
        {
            WebExtTable table = new WebExtTable();
            LfExternalTableInfo info = LfExternalTable.GetInfo(id, repo.Session);
            table.Name = info.ObnevioName;
            table.Schema = info.Schema;
            table.DatabaseName = info.Database;
            table.TableName = info.Table;
            return table;
        }

        /// <summary>
        /// Row 0 of the result holds the column names; each later row holds one value per column,
        /// in the same order.
        /// </summary>
        public string[][] GetTableView(string name)
        {
            LfExternalTableInfo info = LfExternalTable.GetInfo(name, repo.Session);
            string[] columns = info.GetColumns();
            List<string[]> result = new List<string[]>();
            List<string> temp = new List<string>();
            foreach (string s in columns)
            {
                temp.Add(s);
            }
            result.Add(temp.ToArray());
            using (LfConnection conn = new LfConnection(repo.Session))
            {
                conn.Open();
                using (LfCommand comm = conn.CreateCommand())
                {
                    // Each column is wrapped in to_char and double-quoted, with embedded quotes
                    // doubled, so values come back as strings. The table is addressed by its
                    // Obnevio name in the lfe schema, with the command set to the staging table
                    // type.
                    string comText = "SELECT ";
                    comm.TableType = TableType.StagingTable;
                    int x = 0;
                    foreach (string col in columns)
                    {
                        x++;
                        comText += "to_char(\"" + col.Replace("\"", "\"\"") + "\")";
                        if (x != columns.Length)
                            comText += ",";
                    }
                    comText += " FROM lfe.\"" + info.ObnevioName.Replace("\"", "\"\"") + "\"";
                    comm.CommandText = comText;
                    comm.Prepare();

                    using (LfDataReader reader = comm.ExecuteReader())
                    {
                        int y = 0;
                        // Read runs before the count check, so once PAGELEGNTH rows are collected,
                        // one more row is read and dropped.
                        while (reader.Read() && y < PAGELEGNTH)
                        {
                            y++;
                            temp = new List<string>();
                            int i = 0;
                            foreach (string col in columns)
                            {
                                // SQL nulls become "[Null]" and columns whose type name is
                                // System.Byte[] become "[Data]"; all other values are read with
                                // GetString.
                                if (reader.IsDBNull(i))
                                {
                                    temp.Add("[Null]");
                                }
                                else if (reader.GetDataTypeName(i) == typeof(Byte[]).ToString())
                                {
                                    temp.Add("[Data]");
                                }
                                else
                                {
                                    string val = reader.GetString(i);
                                    temp.Add(val);
                                }
                                i++;
                            }
                            result.Add(temp.ToArray());
                        }
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Deletes and then saves each definition in array order; an exception stops the loop after
        /// the earlier ids have been processed.
        /// </summary>
        public void DeleteExtTables(int[] ids)
        {
            foreach (int i in ids)
            {
                LfExternalTableInfo info = LfExternalTable.GetInfo(i, repo.Session);
                info.Delete();
                info.Save();
            }
        }

        public bool HasManageExtTablePrivilege()
        {
            return repo.SessionAdapter.HasAnyPrivileges(RepositoryAccess.Privileges.ManageExternalTable);
        }

        #endregion IExtTable Members
    }
}
