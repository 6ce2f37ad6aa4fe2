// Stand-in for the repository client SDK: one month of the year (or day of the week) of a calendar cycle.
using System;

namespace Obnevio.RepositoryAccess.Records
{
    public class CalendarCycleItem
    {
        internal CalendarCycleItem(int ordinal, string description)
        {
            Ordinal = ordinal;
            Description = description;
        }

        internal int Ordinal { get; private set; }
        public MonthOfYear Month { get { return (MonthOfYear)Ordinal; } }
        public DayOfWeek DayOfWeek { get { return (DayOfWeek)Ordinal; } }
        public string Description { get; private set; }
    }
}
