// Stand-in for the repository server's database: an external (database) table registered with the repository.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    internal class ExternalTableRecord
    {
        public int Id;
        public string Name;
        public string Database = "";
        public string Schema = "";
        public string Table = "";
        /// <summary>The table's columns as last read from its database.</summary>
        public List<string> Columns = new List<string>();
    }
}
