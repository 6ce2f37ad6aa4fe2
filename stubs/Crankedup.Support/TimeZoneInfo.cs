// Stand-in for the maker's time-zone library: the machine's time zones (System.TimeZoneInfo) with their Windows-style settings, sorted by UTC offset.
using System;
using System.Collections.Generic;

namespace Crankedup.Support.TimeZoneMgnt
{
    public class TimeZoneInfo : IComparable
    {
        private readonly System.TimeZoneInfo m_zone;

        private TimeZoneInfo(System.TimeZoneInfo zone)
        {
            m_zone = zone;
            TimeSpan offset = zone.BaseUtcOffset;
            Name = string.Format("(UTC{0}{1:hh\\:mm}) {2}", offset < TimeSpan.Zero ? "-" : "+", offset.Duration(), zone.Id);
            tziStruct = new TimeZoneInformation
            {
                Bias = -(int)offset.TotalMinutes,
                StandardName = zone.StandardName,
                // as in Windows, a zone without daylight time names its standard time here too
                DaylightName = zone.SupportsDaylightSavingTime && !string.IsNullOrEmpty(zone.DaylightName) ? zone.DaylightName : zone.StandardName,
                DaylightBias = zone.SupportsDaylightSavingTime ? -60 : 0,
            };
        }

        /// <summary>"(UTC+hh:mm) Id"</summary>
        public string Name { get; private set; }

        public TimeZoneInformation tziStruct { get; private set; }

        public static TimeZoneInfo[] GetSystemTimeZones()
        {
            var zones = new List<TimeZoneInfo>();
            foreach (System.TimeZoneInfo zone in System.TimeZoneInfo.GetSystemTimeZones())
                zones.Add(new TimeZoneInfo(zone));
            return zones.ToArray();
        }

        public DateTime ToLocalTime(DateTime utc)
        {
            return System.TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utc, DateTimeKind.Utc), m_zone);
        }

        public DateTime ToUniversalTime(DateTime local)
        {
            return System.TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(local, DateTimeKind.Unspecified), m_zone);
        }

        /// <summary>West to east, then by name.</summary>
        public int CompareTo(object other)
        {
            var zone = (TimeZoneInfo)other;
            int byBias = zone.tziStruct.Bias.CompareTo(tziStruct.Bias);
            return byBias != 0 ? byBias : string.CompareOrdinal(Name, zone.Name);
        }
    }
}
