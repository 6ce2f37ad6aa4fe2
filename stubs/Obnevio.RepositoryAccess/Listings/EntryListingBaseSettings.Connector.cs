// Stand-in for the repository client SDK: several system columns added to a listing at once.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public abstract partial class EntryListingBaseSettings
    {
        public void AddColumns(IEnumerable<SystemColumn> columns)
        {
            foreach (SystemColumn column in columns)
                AddColumn(column);
        }
    }
}
