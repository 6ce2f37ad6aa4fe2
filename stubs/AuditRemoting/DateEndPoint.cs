// Stand-in for the audit service's bound of a date range: a fixed date or an offset from today.
using System;

namespace AuditRemoting
{
    public abstract class DateEndPoint
    {
        public abstract DateTime Resolve(DateTime now);

        /// <summary>The bound's date: a relative bound counts from today.</summary>
        public DateTime Value
        {
            get { return Resolve(DateTime.Today); }
        }

        /// <summary>Below, at or above zero as the bound lies before, at or after now.</summary>
        public virtual int CompareToNow()
        {
            return Value.CompareTo(DateTime.Now);
        }
    }
}
