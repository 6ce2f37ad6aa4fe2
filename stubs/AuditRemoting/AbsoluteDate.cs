// Stand-in for the audit service's fixed date bound.
using System;

namespace AuditRemoting
{
    public class AbsoluteDate : DateEndPoint
    {
        public readonly DateTime Date;

        public AbsoluteDate(DateTime date)
        {
            Date = date;
        }

        public override DateTime Resolve(DateTime now)
        {
            return Date;
        }
    }
}
