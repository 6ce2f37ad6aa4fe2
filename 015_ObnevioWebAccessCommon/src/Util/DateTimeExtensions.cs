using System;
using Web.Util.Collections;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// The short forms of times and durations the business process history shows.
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        /// A time of today shows as the time alone, one of this week as the day and time, an
        /// older one as the date.
        /// </summary>
        public static string GetShortBPDateTimeString(this DateTime time, BinType bin)
        {
            if (bin == BinType.Today)
            {
                return time.ToString("t");
            }
            if (bin <= BinType.Sunday)
            {
                return time.ToString("ddd") + " " + time.ToString("t");
            }
            return time.ToString("d");
        }

        public static string GetShortDurationString(this TimeSpan duration)
        {
            return DateTimeUtil.GetShortDurationString(duration);
        }
    }
}
