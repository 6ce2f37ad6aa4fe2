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

        public DateRange(DatePoint start, DatePoint end) : this(System.Guid.NewGuid().ToString(), start, end)
        {
        }

        public DateRange(string id, DatePoint start, DatePoint end)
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
        public DateTime? Start
        {
            get { return Absolute ? StartDate : DateTime.Today.AddTicks(StartOffsetTicks); }
        }

        [XmlIgnore]
        public DateTime? End
        {
            get { return Absolute ? EndDate : DateTime.Today.AddTicks(EndOffsetTicks); }
        }
    }
}
