// Stand-in for the repository's older COM API (LFSO91Lib): the LFQuery object, a query on the repository's tables
// ("select col, ... from lf.table [where col = number [and col = number ...]]") over the store's records.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Obnevio.RepositoryAccess.Store;

namespace LFSO91Lib
{
    public partial class LFQuery : ILFQuery
    {
        internal LFDatabase m_database;
        LFQueryResult m_result;

        static readonly Regex s_select = new Regex(@"^\s*select\s+(?<cols>.+?)\s+from\s+lf\.(?<table>\w+)(\s+where\s+(?<where>.+?))?\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        static readonly Regex s_condition = new Regex(@"^\s*(?<col>\w+)\s*=\s*(?<val>-?\d+)\s*$");

        public string Command { get; set; }

        /// <summary>
        /// Runs the query; the tables are prop_value (entry_id, prop_name, prop_type, position,
        /// prop_id, string_value, number_value, date_value, binary_value: one row a field value),
        /// pset_props (pset_id, prop_id: the fields of the templates) and pset (pset_id, pset_name,
        /// pset_color).
        /// </summary>
        public void BeginSearch(bool p0)
        {
            Match m = s_select.Match(Command ?? "");
            if (!m.Success)
                throw new Obnevio.RepositoryAccess.ObnevioRepositoryException("Unsupported query: " + Command, 22);
            string[] columns = m.Groups["cols"].Value.Split(',').Select(c => c.Trim().ToLowerInvariant()).ToArray();
            var conditions = new List<KeyValuePair<string, long>>();
            if (m.Groups["where"].Success)
                foreach (string part in Regex.Split(m.Groups["where"].Value, @"\s+and\s+", RegexOptions.IgnoreCase))
                {
                    Match c = s_condition.Match(part);
                    if (!c.Success)
                        throw new Obnevio.RepositoryAccess.ObnevioRepositoryException("Unsupported condition: " + part, 22);
                    conditions.Add(new KeyValuePair<string, long>(c.Groups["col"].Value.ToLowerInvariant(), long.Parse(c.Groups["val"].Value, CultureInfo.InvariantCulture)));
                }
            string table = m.Groups["table"].Value.ToLowerInvariant();
            List<Dictionary<string, object>> rows = m_database.Session.Store.Read(data =>
            {
                m_database.Session.GetAccount(data);
                return Rows(data, table).Where(r => conditions.All(c => r.ContainsKey(c.Key) && r[c.Key] != null && Convert.ToInt64(r[c.Key], CultureInfo.InvariantCulture) == c.Value)).ToList();
            });
            foreach (string column in columns)
                if (column != "*" && !TableColumns(table).Contains(column))
                    throw new Obnevio.RepositoryAccess.ObnevioRepositoryException("Unknown column " + column + " of lf." + table, 22);
            if (columns.Contains("*"))
                columns = TableColumns(table);
            m_result = new LFQueryResult(columns, rows);
        }

        static string[] TableColumns(string table)
        {
            switch (table)
            {
                case "prop_value": return new[] { "entry_id", "prop_name", "prop_type", "position", "prop_id", "string_value", "number_value", "date_value", "binary_value" };
                case "pset_props": return new[] { "pset_id", "prop_id" };
                case "pset": return new[] { "pset_id", "pset_name", "pset_color" };
                default: throw new Obnevio.RepositoryAccess.ObnevioRepositoryException("Unknown table lf." + table, 22);
            }
        }

        static string TypeCode(Obnevio.RepositoryAccess.FieldType type)
        {
            switch (type)
            {
                case Obnevio.RepositoryAccess.FieldType.DateTime: return "D";
                case Obnevio.RepositoryAccess.FieldType.Date: return "A";
                case Obnevio.RepositoryAccess.FieldType.Time: return "T";
                case Obnevio.RepositoryAccess.FieldType.Number: return "N";
                case Obnevio.RepositoryAccess.FieldType.LongInteger: return "H";
                case Obnevio.RepositoryAccess.FieldType.ShortInteger: return "I";
                case Obnevio.RepositoryAccess.FieldType.Blob: return "B";
                default: return "S";
            }
        }

        static IEnumerable<Dictionary<string, object>> Rows(StoreData data, string table)
        {
            TableColumns(table);
            switch (table)
            {
                case "prop_value":
                    foreach (EntryRecord e in data.Entries.Values)
                        foreach (KeyValuePair<string, List<object>> field in e.Fields)
                        {
                            FieldRecord f = data.Fields.FirstOrDefault(x => x.Name.Equals(field.Key, StringComparison.OrdinalIgnoreCase));
                            if (f == null)
                                continue;
                            string code = TypeCode(f.Type);
                            for (int i = 0; i < field.Value.Count; i++)
                            {
                                object v = field.Value[i];
                                yield return new Dictionary<string, object>
                                {
                                    { "entry_id", e.Id }, { "prop_name", f.Name }, { "prop_type", code }, { "position", i }, { "prop_id", f.Id },
                                    { "string_value", code == "S" && v != null ? Convert.ToString(v, CultureInfo.InvariantCulture) : null },
                                    { "number_value", "NHI".Contains(code) && v != null ? (object)Convert.ToDouble(v, CultureInfo.InvariantCulture) : null },
                                    { "date_value", "DAT".Contains(code) && v != null ? (object)Convert.ToDateTime(v, CultureInfo.InvariantCulture) : null },
                                    { "binary_value", null },
                                };
                            }
                        }
                    break;
                case "pset_props":
                    foreach (TemplateRecord t in data.Templates)
                        foreach (int fieldId in t.FieldIds)
                            yield return new Dictionary<string, object> { { "pset_id", t.Id }, { "prop_id", fieldId } };
                    break;
                case "pset":
                    foreach (TemplateRecord t in data.Templates)
                    {
                        int color;
                        yield return new Dictionary<string, object>
                        {
                            { "pset_id", t.Id }, { "pset_name", t.Name },
                            { "pset_color", int.TryParse(t.Color, NumberStyles.Integer, CultureInfo.InvariantCulture, out color) ? (object)color : null },
                        };
                    }
                    break;
            }
        }

        public LFQueryResult GetResult()
        {
            if (m_result == null)
                throw new InvalidOperationException("The query has not been run.");
            return m_result;
        }

        public void Dispose()
        {
            m_result = null;
        }
    }
}
