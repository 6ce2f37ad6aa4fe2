// Stand-in for the repository client SDK: a query on the repository's tables; the trustee table and the template tables (LfCommand.Metadata.cs) are offered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Obnevio.RepositoryAccess.Data
{
    /// <summary>
    /// Understands "SELECT col, ... FROM LF.trustee [WHERE col IS [NOT] NULL]". The trustee table has
    /// the columns trustee_name, sid, type ("U" or "G") and trustee_id, one row a repository account.
    /// </summary>
    public partial class LfCommand : IDisposable
    {
        static readonly Regex s_select = new Regex(@"^\s*SELECT\s+(?<cols>.+?)\s+FROM\s+LF\.(?<table>\w+)(\s+WHERE\s+(?<wcol>\w+)\s+IS\s+(?<not>NOT\s+)?NULL)?\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        string m_text;
        readonly LfConnection m_connection;

        public LfCommand(string commandText, LfConnection connection)
        {
            m_text = commandText;
            m_connection = connection;
        }

        public LfDataReader ExecuteReader()
        {
            if (!m_connection.IsOpen)
                m_connection.Open();
            Match m = s_select.Match(m_text);
            if (!m.Success || !m.Groups["table"].Value.Equals("trustee", StringComparison.OrdinalIgnoreCase) && MetadataTableRows(m.Groups["table"].Value) == null)
                throw new ObnevioRepositoryException("Unsupported query: " + m_text, 22);
            string[] columns = m.Groups["cols"].Value.Split(',').Select(c => c.Trim().ToLowerInvariant()).ToArray();
            List<Dictionary<string, object>> rows = MetadataTableRows(m.Groups["table"].Value) ?? m_connection.Session.Store.Read(data => data.Accounts.Where(a => a.Id > 0).Select(a => new Dictionary<string, object>
            {
                { "trustee_name", a.Name },
                { "sid", a.Sid },
                { "type", a.IsUser ? "U" : "G" },
                { "trustee_id", a.Id },
            }).ToList());
            if (m.Groups["wcol"].Success)
            {
                string col = m.Groups["wcol"].Value.ToLowerInvariant();
                bool notNull = m.Groups["not"].Success;
                rows = rows.Where(r => (r.ContainsKey(col) && r[col] != null) == notNull).ToList();
            }
            foreach (string c in columns)
                if (rows.Count > 0 && !rows[0].ContainsKey(c))
                    throw new ObnevioRepositoryException("Unknown column " + c, 22);
            return new LfDataReader(columns, rows.Select(r => columns.Select(c => r[c]).ToArray()).ToList());
        }

        public void Dispose()
        {
        }
    }
}
