// Stand-in for the repository client SDK: a time of day written in a date and time format.
using System;
using System.Globalization;

namespace Obnevio.RepositoryAccess.Common
{
    public partial struct TimeOfDay
    {
        /// <summary>The time of day in a custom date and time format such as "HH:mm:ss" (invariant culture).</summary>
        public string ToString(string format)
        {
            return DateTime.MinValue.Add(m_time).ToString(format, CultureInfo.InvariantCulture);
        }
    }
}
