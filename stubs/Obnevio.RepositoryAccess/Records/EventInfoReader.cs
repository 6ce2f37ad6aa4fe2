// Stand-in for the repository client SDK: reads the Event objects of the repository one after another.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Records
{
    public class EventInfoReader : RecordsInfoReader<IEventInfo>
    {
        internal EventInfoReader(IEnumerable<IEventInfo> items) : base(items)
        {
        }
    }
}
