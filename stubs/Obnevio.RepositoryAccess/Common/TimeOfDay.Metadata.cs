// Stand-in for the repository client SDK: a time of day read from text, and set on a day.
using System;
using System.Globalization;

namespace Obnevio.RepositoryAccess.Common
{
    public partial struct TimeOfDay
    {
        /// <summary>The time of day of a time or date and time text (invariant culture).</summary>
        public static TimeOfDay Parse(string value)
        {
            return FromDateTime(DateTime.Parse(value, CultureInfo.InvariantCulture));
        }

        public DateTime ToDateTime(int year, int month, int day)
        {
            return new DateTime(year, month, day).Add(m_time);
        }
    }
}
