// Stand-in for the audit service's bound of a date range: a fixed date or an offset from now.
using System;

namespace AuditRemoting
{
    public abstract class DatePoint
    {
        public abstract DateTime Resolve(DateTime now);
    }
}
