// Stand-in for the repository client SDK: an external (database) table registered with the repository; the store keeps its registration and the columns last read from it (no database server is reachable here).
using System;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public class LfExternalTableInfo : ILfExternalTableInfo
    {
        private bool m_deleted;
        private string[] m_columns = new string[0];

        public LfExternalTableInfo()
        {
            ObnevioName = "";
            Database = "";
            Schema = "";
            Table = "";
        }

        internal LfExternalTableInfo(ExternalTableRecord r, Session session)
        {
            Id = r.Id;
            ObnevioName = r.Name;
            Database = r.Database;
            Schema = r.Schema;
            Table = r.Table;
            m_columns = r.Columns.ToArray();
            Session = session;
        }

        public int Id { get; private set; }
        /// <summary>The table's name in the repository.</summary>
        public string ObnevioName { get; set; }
        public string Database { get; set; }
        public string Schema { get; set; }
        public string Table { get; set; }
        public Session Session { get; set; }

        public string[] GetColumns()
        {
            return m_columns.ToArray();
        }

        public void Delete()
        {
            m_deleted = true;
        }

        /// <summary>Adds, changes or (after Delete) removes the registration; needs the external table privilege.</summary>
        public void Save()
        {
            Session s = Session;
            s.Store.Write(data =>
            {
                if ((Security.PrivilegesOf(data, s.GetSids(data)) & (int)Privileges.ExternalData) == 0)
                    throw new AccessDeniedException("Changing external tables needs the external table privilege.");
                if (m_deleted)
                {
                    data.ExternalTables.RemoveAll(x => x.Id == Id);
                    data.FormLogicRules.RemoveAll(x => x.BoundTable == Id);
                    return;
                }
                if (string.IsNullOrWhiteSpace(ObnevioName) || data.ExternalTables.Any(x => x.Id != Id && string.Equals(x.Name, ObnevioName, StringComparison.OrdinalIgnoreCase)))
                    throw new ObjectExistsException("An external table named " + ObnevioName + " already exists.");
                ExternalTableRecord r = data.ExternalTables.FirstOrDefault(x => x.Id == Id);
                if (r == null)
                {
                    r = new ExternalTableRecord { Id = data.ExternalTables.Select(x => x.Id).DefaultIfEmpty(0).Max() + 1 };
                    data.ExternalTables.Add(r);
                    Id = r.Id;
                }
                r.Name = ObnevioName;
                r.Database = Database ?? "";
                r.Schema = Schema ?? "";
                r.Table = Table ?? "";
            });
        }
    }
}
