// Stand-in for the audit service's date range of audit data kept for reporting.
using System;
using System.Xml.Serialization;

namespace AuditRemoting
{
    public class DateRange
    {
        public string Id;
        public bool Absolute;
        public DateTime StartDate, EndDate;
        public long StartOffsetTicks, EndOffsetTicks;

        public DateRange()
        {
        }

        public DateRange(DateEndPoint start, DateEndPoint end) : this(System.Guid.NewGuid().ToString(), start, end)
        {
        }

        public DateRange(string id, DateEndPoint start, DateEndPoint end)
        {
            Id = id;
            Absolute = start is AbsoluteDate;
            if (Absolute)
            {
                StartDate = ((AbsoluteDate)start).Date;
                EndDate = ((AbsoluteDate)end).Date;
            }
            else
            {
                StartOffsetTicks = ((RelativeDate)start).Offset.Ticks;
                EndOffsetTicks = ((RelativeDate)end).Offset.Ticks;
            }
        }

        [XmlIgnore]
        public bool IsAbsoluteType
        {
            get { return Absolute; }
        }

        /// <summary>A relative bound counts from today, so both bounds share one day.</summary>
        [XmlIgnore]
        public DateEndPoint Start
        {
            get { return Absolute ? (DateEndPoint)new AbsoluteDate(StartDate) : new RelativeDate(TimeSpan.FromTicks(StartOffsetTicks)); }
        }

        [XmlIgnore]
        public DateEndPoint End
        {
            get { return Absolute ? (DateEndPoint)new AbsoluteDate(EndDate) : new RelativeDate(TimeSpan.FromTicks(EndOffsetTicks)); }
        }
    }
}
