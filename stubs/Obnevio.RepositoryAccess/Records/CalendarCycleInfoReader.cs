// Stand-in for the repository client SDK: reads the CalendarCycle objects of the repository one after another.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Records
{
    public class CalendarCycleInfoReader : RecordsInfoReader<ICalendarCycleInfo>
    {
        internal CalendarCycleInfoReader(IEnumerable<ICalendarCycleInfo> items) : base(items)
        {
        }
    }
}
