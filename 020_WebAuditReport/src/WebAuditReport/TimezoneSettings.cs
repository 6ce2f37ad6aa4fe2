using System;
using Crankedup.Support.TimeZoneMgnt;

namespace WebAuditReport
{
    public class TimezoneSettings
    {
        // Display modes: times shown in UTC, in the server's zone, at the browser's offset, at a
        // chosen offset, or (from TIMEZONE_SYSTEM_BASE on) in the system time zone of that index.
        public const int TIMEZONE_NOT_SET = -1;
        public const int TIMEZONE_UTC_DISPLAY_MODE = 0;
        public const int TIMEZONE_SERVER_DISPLAY_MODE = 1;
        public const int TIMEZONE_BROWSER_DISPLAY_MODE = 2;
        public const int TIMEZONE_CUSTOM_DISPLAY_MODE = 3;
        public const int TIMEZONE_SYSTEM_BASE = 100;

        public TimezoneSettings()
        {
            // Taken from the server's current offset in hours, for example 5.5 for +05:30. The
            // setter can replace it later.
            m_browserTimezoneOffset= System.TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now ).TotalHours;
            m_timezoneDisplayMode = TIMEZONE_BROWSER_DISPLAY_MODE; //local to selected timezone
            System.TimeZone localZone = System.TimeZone.CurrentTimeZone;
            // The mode becomes 100 plus the index of the first system zone whose name matches the
            // server's, so index 4 gives 104. With no match, browser mode stays.
            int code = TIMEZONE_SYSTEM_BASE;
            foreach (Crankedup.Support.TimeZoneMgnt.TimeZoneInfo tz in TimezoneConverter.TimeZoneHelper.SystemTimeZones)
            {
                if (AreEqual(localZone,tz))
                {
                    m_timezoneDisplayMode = code;
                    break;
                }
                code++;
            }
            return;
        }

        private static bool AreEqual(System.TimeZone local,Crankedup.Support.TimeZoneMgnt.TimeZoneInfo tz)
        {
            // A match on either the daylight or the standard name is enough.
            return local.DaylightName == tz.tziStruct.DaylightName || local.StandardName == tz.tziStruct.StandardName;
        }

        private int m_timezoneDisplayMode; //the timezone that is selection from timezone selector
        private double m_browserTimezoneOffset; //the timezone of the browser


        public int TimezoneDisplayMode
        {
            get { return m_timezoneDisplayMode; } set { m_timezoneDisplayMode = value; }
        }

        public double BrowserTimezoneOffset
        {
            get
            {
                return m_browserTimezoneOffset;
            }
            set { m_browserTimezoneOffset = value; }
        }
    }
}
