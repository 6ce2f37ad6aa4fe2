// Stand-in for the repository client SDK: a time of day, the value of a time field.
using System;
using System.Globalization;

namespace Obnevio.RepositoryAccess.Common
{
    [Serializable]
    public partial struct TimeOfDay : IEquatable<TimeOfDay>
    {
        readonly TimeSpan m_time;

        public TimeOfDay(int hour, int minute, int second)
            : this(new TimeSpan(hour, minute, second))
        {
        }

        public TimeOfDay(int hour, int minute, int second, int millisecond)
            : this(new TimeSpan(0, hour, minute, second, millisecond))
        {
        }

        TimeOfDay(TimeSpan time)
        {
            m_time = TimeSpan.FromTicks(((time.Ticks % TimeSpan.TicksPerDay) + TimeSpan.TicksPerDay) % TimeSpan.TicksPerDay);
        }

        /// <summary>The time of day of a date and time.</summary>
        public static TimeOfDay FromDateTime(DateTime value)
        {
            return new TimeOfDay(value.TimeOfDay);
        }

        /// <summary>The time that many ticks later, wrapping at midnight.</summary>
        public TimeOfDay AddTicks(long ticks)
        {
            return new TimeOfDay(m_time + TimeSpan.FromTicks(ticks));
        }

        public bool Equals(TimeOfDay other)
        {
            return m_time == other.m_time;
        }

        public override bool Equals(object obj)
        {
            return obj is TimeOfDay && Equals((TimeOfDay)obj);
        }

        public override int GetHashCode()
        {
            return m_time.GetHashCode();
        }

        public override string ToString()
        {
            return m_time.ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture);
        }
    }
}
