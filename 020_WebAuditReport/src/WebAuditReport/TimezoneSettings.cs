using System;
using Crankedup.Support.TimeZoneMgnt;

namespace WebAuditReport
{
    public class TimezoneSettings
    {
        public TimezoneSettings()
        {
            m_browserTimezoneOffset= System.TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now ).TotalHours;
            m_timezoneDisplayMode = 2; //local to selected timezone
            System.TimeZone localZone = System.TimeZone.CurrentTimeZone;
            int code = 100;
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
