// Stand-in for the repository client SDK: reads external tables one after another.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public class LfExternalTableInfoReader : ObnevioObjectReader<ILfExternalTableInfo>
    {
        internal LfExternalTableInfoReader(IEnumerable<ILfExternalTableInfo> items) : base(items)
        {
        }
    }
}
