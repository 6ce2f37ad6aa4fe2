// Stand-in for the audit service's date bound relative to now (for "the last N days").
using System;

namespace AuditRemoting
{
    public class RelativeDate : DateEndPoint
    {
        public readonly TimeSpan Offset;

        public RelativeDate(TimeSpan offset)
        {
            Offset = offset;
        }

        public override DateTime Resolve(DateTime now)
        {
            return now + Offset;
        }

        /// <summary>An offset of zero is "now".</summary>
        public override int CompareToNow()
        {
            return Offset.CompareTo(TimeSpan.Zero);
        }
    }
}
