// Stand-in for the repository client SDK: reads the repository's sessions one after another.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public class SessionInfoReader : ObnevioObjectReader<SessionInfo>
    {
        internal SessionInfoReader(IEnumerable<SessionInfo> items) : base(items)
        {
        }
    }
}
