// Stand-in for the repository client SDK: reads the DispositionSchedule objects of the repository one after another.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Records
{
    public class DispositionScheduleInfoReader : RecordsInfoReader<IDispositionScheduleInfo>
    {
        internal DispositionScheduleInfoReader(IEnumerable<IDispositionScheduleInfo> items) : base(items)
        {
        }
    }
}
