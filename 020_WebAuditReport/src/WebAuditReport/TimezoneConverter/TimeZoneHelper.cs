/*
 * Maps a TimezoneSettings display mode to long and short labels, and converts DateTimes between
 * UTC and that display zone. Fixed modes select UTC, the server's local zone, or a browser or
 * custom offset in hours. Modes at or above TIMEZONE_SYSTEM_BASE index into SystemTimeZones as
 * mode minus the base, so the meaning of a stored mode depends on the sort order of that array.
 * Out-of-range system modes give an empty label and leave times in UTC.
 */
using System;
using System.Web;
using Crankedup.Support.TimeZoneMgnt;
using System.Text.RegularExpressions;
using TimeZoneInfo = Crankedup.Support.TimeZoneMgnt.TimeZoneInfo;

namespace WebAuditReport.TimezoneConverter
{
    public class TimeZoneHelper
    {
        /// <summary>
        /// Built once, when the class is initialized; its positions are the system-mode indices
        /// used by every method here.
        /// </summary>
        public static TimeZoneInfo[] SystemTimeZones = GetSystemTimeZones();

        public static string GetTZDisplayString(TimezoneSettings tzSettings)
        {
            string sDisplayString = string.Empty;
            switch (tzSettings.TimezoneDisplayMode)
            {
                case TimezoneSettings.TIMEZONE_UTC_DISPLAY_MODE:
                    sDisplayString = Resources.LocalizeStrings.UTC_TIME_LONG;
                    break;
                case TimezoneSettings.TIMEZONE_SERVER_DISPLAY_MODE:
                    // StandardName is the standard-time name even while daylight saving is in
                    // effect.
                    sDisplayString = System.TimeZone.CurrentTimeZone.StandardName;
                    break;
                case TimezoneSettings.TIMEZONE_BROWSER_DISPLAY_MODE:
                case TimezoneSettings.TIMEZONE_CUSTOM_DISPLAY_MODE:
                    string sGMTType = string.Format(Resources.LocalizeStrings.GMT_TIME, tzSettings.BrowserTimezoneOffset);
                    sDisplayString = sGMTType;
                    break;
                case TimezoneSettings.TIMEZONE_NOT_SET:
                    break;
                default:
                    // The bounds check keeps the index inside the array; unmatched modes below the
                    // base, or past the end of the array, leave the label empty.
                    if (tzSettings.TimezoneDisplayMode >= TimezoneSettings.TIMEZONE_SYSTEM_BASE &&
                        tzSettings.TimezoneDisplayMode - TimezoneSettings.TIMEZONE_SYSTEM_BASE < SystemTimeZones.Length)
                    {
                        sDisplayString = SystemTimeZones[tzSettings.TimezoneDisplayMode - TimezoneSettings.TIMEZONE_SYSTEM_BASE].Name;
                    }
                    break;
            }

            return sDisplayString;
        }

        public static string GetTZShortDisplayString(TimezoneSettings tzSettings)
        {
            string sDisplayString = string.Empty;
            switch (tzSettings.TimezoneDisplayMode)
            {
                case TimezoneSettings.TIMEZONE_UTC_DISPLAY_MODE:
                    sDisplayString = Resources.LocalizeStrings.UTC_TIME;
                    break;
                case TimezoneSettings.TIMEZONE_SERVER_DISPLAY_MODE:
                    sDisplayString = Resources.LocalizeStrings.SERVER_TIME;
                    break;
                case TimezoneSettings.TIMEZONE_BROWSER_DISPLAY_MODE:
                    sDisplayString = Resources.LocalizeStrings.BROWSER_TIME;
                    break;
                case TimezoneSettings.TIMEZONE_CUSTOM_DISPLAY_MODE:
                    sDisplayString = Resources.LocalizeStrings.CUSTOM_TIME;
                    break;
                case TimezoneSettings.TIMEZONE_NOT_SET:
                    break;
                default:
                    if (tzSettings.TimezoneDisplayMode >= TimezoneSettings.TIMEZONE_SYSTEM_BASE &&
                       tzSettings.TimezoneDisplayMode - TimezoneSettings.TIMEZONE_SYSTEM_BASE < SystemTimeZones.Length)
                    {
                        sDisplayString = SystemTimeZones[tzSettings.TimezoneDisplayMode - TimezoneSettings.TIMEZONE_SYSTEM_BASE].Name;
                        //Trim the display string to show the GMT +/- offset of the current timezone instead of the full name
                        Match m = Regex.Match(sDisplayString, @"(\(.*\)) ");
                        // The greedy .* makes the capture end at the last ')' that is followed by
                        // a space; for example, "(GMT+01:00) Amsterdam, Berlin" becomes
                        // "(GMT+01:00)". A name with no such parenthesised part stays whole.
                        if (m.Success)
                        {
                            sDisplayString = m.Groups[1].ToString();
                        }
                    }
                    break;
            }

            return sDisplayString;
        }

        /// <summary>
        /// The input is treated as UTC whatever its Kind, because SpecifyKind only relabels it. For
        /// example, with browser offset -5, 12:00 becomes 07:00. AddHours keeps the Utc kind, so a
        /// browser or custom result is labelled Utc, while server mode returns a Local value.
        /// </summary>
        public static DateTime ConvertUTCToDisplay(TimezoneSettings tzSettings, DateTime curDateTime)
        {
            DateTime convDateTime;

            DateTime UTCDateTime = DateTime.SpecifyKind(curDateTime, DateTimeKind.Utc);


            switch (tzSettings.TimezoneDisplayMode)
            {
                case TimezoneSettings.TIMEZONE_UTC_DISPLAY_MODE:
                    convDateTime = UTCDateTime;
                    break;
                case TimezoneSettings.TIMEZONE_SERVER_DISPLAY_MODE:
                    convDateTime = UTCDateTime.ToLocalTime();
                    break;
                case TimezoneSettings.TIMEZONE_BROWSER_DISPLAY_MODE:
                case TimezoneSettings.TIMEZONE_CUSTOM_DISPLAY_MODE:
                    // The browser offset is in hours, so fractional offsets such as 5.5 give
                    // half-hour shifts. Here the offset is added; ConvertDisplayToUTC subtracts
                    // the same offset in browser and custom modes.
                    convDateTime = UTCDateTime.AddHours(tzSettings.BrowserTimezoneOffset);
                    break;
                // Unless the mode is at or above TIMEZONE_SYSTEM_BASE, the time stays UTC.
                default:
                    if (tzSettings.TimezoneDisplayMode >= TimezoneSettings.TIMEZONE_SYSTEM_BASE)
                    {
                        // A system mode past the end of SystemTimeZones also leaves the time in
                        // UTC.
                        if(tzSettings.TimezoneDisplayMode - TimezoneSettings.TIMEZONE_SYSTEM_BASE < SystemTimeZones.Length)
                        {
                            int sysTimeZoneIndex = tzSettings.TimezoneDisplayMode - TimezoneSettings.TIMEZONE_SYSTEM_BASE;

                            TimeZoneInfo timeZone = SystemTimeZones[sysTimeZoneIndex];

                            convDateTime = timeZone.ToLocalTime(UTCDateTime);
                        }
                        else
                        {
                            convDateTime = UTCDateTime;
                        }
                    }
                    else
                    {
                        convDateTime = UTCDateTime;
                    }
                    break;
            }

            return convDateTime;
        }

        /// <summary>
        /// Reverses ConvertUTCToDisplay. Server mode relabels the input as Local and converts it
        /// with the server's rules. Browser and custom modes subtract the offset; for example, with
        /// offset 5.5, 17:30 becomes 12:00. Unknown or out-of-range modes return the input
        /// relabelled as Utc.
        /// </summary>
        public static DateTime ConvertDisplayToUTC(TimezoneSettings tzSettings, DateTime curDateTime)
        {
            DateTime convDateTime;

            DateTime UTCDateTime = DateTime.SpecifyKind(curDateTime, DateTimeKind.Utc);

            switch (tzSettings.TimezoneDisplayMode)
            {
                case TimezoneSettings.TIMEZONE_UTC_DISPLAY_MODE:
                    convDateTime = DateTime.SpecifyKind(curDateTime, DateTimeKind.Utc);
                    break;
                case TimezoneSettings.TIMEZONE_SERVER_DISPLAY_MODE:
                    convDateTime = DateTime.SpecifyKind(curDateTime, DateTimeKind.Local).ToUniversalTime();
                    break;
                case TimezoneSettings.TIMEZONE_BROWSER_DISPLAY_MODE:
                case TimezoneSettings.TIMEZONE_CUSTOM_DISPLAY_MODE:
                    // Both modes subtract BrowserTimezoneOffset, which ConvertUTCToDisplay adds.
                    convDateTime = UTCDateTime.AddHours(-(tzSettings.BrowserTimezoneOffset));
                    break;
                default:
                    if (tzSettings.TimezoneDisplayMode >= TimezoneSettings.TIMEZONE_SYSTEM_BASE)
                    {

                        if (tzSettings.TimezoneDisplayMode - TimezoneSettings.TIMEZONE_SYSTEM_BASE < SystemTimeZones.Length)
                        {
                            int sysTimeZoneIndex = tzSettings.TimezoneDisplayMode - TimezoneSettings.TIMEZONE_SYSTEM_BASE;

                            TimeZoneInfo timeZone = SystemTimeZones[sysTimeZoneIndex];

                            convDateTime = timeZone.ToUniversalTime(UTCDateTime); 
                        }
                        else
                        {
                            convDateTime = UTCDateTime;
                        }
                    }
                    else
                    {
                        convDateTime = UTCDateTime;
                    }
                    break;
            }
            return convDateTime;
        }

        /// <summary>
        /// Sorted with the element type's own comparison; that order fixes which mode number maps
        /// to which zone.
        /// </summary>
        private static TimeZoneInfo[] GetSystemTimeZones()
        {
            TimeZoneInfo[] tzList = TimeZoneInfo.GetSystemTimeZones();
            Array.Sort(tzList);
            return tzList;
        }

    }
}
