/*
 * Formats and parses dates and times in the calendar of the logged-in repository connection's
 * locale, and sets that locale's calendar type from the user's Hijri setting. Each session-based
 * formatter finds the locale through GetLocale, converts the DateTime into a calendar date of that
 * locale and formats it; the overloads without a session pass a null session on.
 * UpdateCalendarType writes the locale's CalendarType, and the Islamic branches of the nice-string
 * conversions test that same property. A second group of overloads does similar work through
 * ISessionLocale, reading a Hijri or Um al-Qura calendar from it when it is a CultureInfo. The
 * duration and template-field helpers build on the same formatters.
 */
using System;
using System.Text;
using LFSO91Lib;
using System.Threading;
using System.Web.SessionState;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Resources;
using System.Globalization;

namespace Obnevio.WebAccess.Common.Util
{
    public partial class DateTimeUtil
    {
        /// <summary>
        /// Walks from the HTTP session to its WebAccessSession, then to the connection manager's
        /// logged-in repository, then to that connection's locale. Each session-based method here
        /// makes this walk once per call rather than keeping the result.
        /// </summary>
        private static LFLocale GetLocale(HttpSessionState s)
        {
            WebAccessSession waSession = WebAccessSession.GetSessionObject(s);
            Repository repo = waSession.ConnectionManager.GetLoggedInRepositoryEx(s);
            return repo.Conn.Locale;      
        }

        public static bool UpdateCalendarType()
        { 
            return UpdateCalendarType((HttpSessionState)null);
        }


        /// <summary>
        /// Uses the logged-in user's settings and the locale's own name as the language, without
        /// forcing an update.
        /// </summary>
        public static bool UpdateCalendarType(HttpSessionState s)
        {
            WebAccessSession waSession = WebAccessSession.GetSessionObject(s);
            ConnectionManager cm = waSession.ConnectionManager;
            LFLocale l = GetLocale(s);
            return UpdateCalendarType(l, cm.GetLoggedInUserSettings(), l.Name, false);
        }

        public static bool UpdateCalendarType(LFConnection connection)
        {
            return UpdateCalendarType(connection, null);
        }

        /// <summary>
        /// Takes the locale from the given connection and the settings for that connection's
        /// database, while the connection manager still comes from the session.
        /// </summary>
        public static bool UpdateCalendarType(LFConnection connection, HttpSessionState s)
        {
            WebAccessSession waSession = WebAccessSession.GetSessionObject(s);
            ConnectionManager cm = waSession.ConnectionManager;
            LFLocale locale = connection.Locale;

            return UpdateCalendarType(locale, cm.GetUserSettings(connection.Database), locale.Name, false);
        }

        /// <summary>
        /// Decides whether the locale's calendar must change, and returns whether its CalendarType
        /// differs afterwards. Hijri is wanted only when the setting is exactly "Hijri"
        /// (case-sensitive) and the current thread's CurrentCulture is Arabic. The locale is
        /// rewritten when Hijri is wanted, or when it is already on an "islamic" type that is not
        /// wanted, which puts it back to "gregorian". A non-Islamic locale with no Hijri wish is
        /// left alone, and false is returned.
        /// </summary>
        private static bool UpdateCalendarType(LFLocale locale, UserSettings.UserSettings settings, string language, bool forceUpdate)
        {

            bool userPreference = string.Equals(settings["[SETTINGS]Calendar"], "Hijri");
            bool localeUsesHijri = locale.CalendarType.StartsWith("islamic");
            bool uiCultureIsArabic = string.Equals(Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName.ToLower(), "ar");
            bool shouldUseHijri = (userPreference && uiCultureIsArabic);
            bool changed = false;

            // The && operator binds before ||, so this reads forceUpdate || shouldUseHijri ||
            // (localeUsesHijri && !shouldUseHijri). For example, the setting "Hijri" with culture
            // "ar" and language "ar-KW" sets "islamic-kuwaiti". Once the setting is cleared, the
            // same locale goes to "gregorian" and the method returns true.
            if (forceUpdate || shouldUseHijri || localeUsesHijri && !shouldUseHijri)
            {
                string newType = GetCalendarType(language, shouldUseHijri);
                // The comparison happens before the assignment, so changed is false when the
                // locale already had the chosen type, even though the type is written again.
                changed = !newType.Equals(locale.CalendarType);
                locale.CalendarType = newType;
            }
            return changed;
        }


        /// <summary>
        /// Returns "gregorian" unless Hijri is wanted and the language's first two letters are "ar"
        /// in any case. The region is everything from the fourth character on, so "ar-SA" gives
        /// "sa" and then "islamic-saudi". When Hijri is wanted, a language shorter than two
        /// characters, or exactly "ar" with no region, makes Substring throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static string GetCalendarType(string language, bool useHijri)
        {
            string locale = "gregorian";
            if (useHijri && string.Equals(language.Substring(0, 2).ToLower(), "ar"))
            {          
                string code = language.Substring(3).ToLower();
                locale = GetHijriCalendar(code);
            }
            return locale;
        }

        /// <summary>
        /// Matches the lower-cased region code. Any region not listed, including the empty one that
        /// "ar-" yields, falls back to "islamic-civil".
        /// </summary>
        private static string GetHijriCalendar(string code)
        {
            switch (code)
            {
                case "ae":
                case "bh":
                case "qa":
                case "sa":
                    return "islamic-saudi";

                case "in":
                case "pk":
                    return "islamic-fatimid";

                case "kw":
                    return "islamic-kuwaiti";

                default:
                    return "islamic-civil";
            }
        }

        /// <summary>
        /// Takes no format, yet gives the short date and long time joined by a space, the same
        /// result as GetShortDateLongTimeString.
        /// </summary>
        public static String GetString(DateTime time)
        {
            return GetShortDateLongTimeString(time, (HttpSessionState)null);
        }

        public static String GetString(DateTime time, String format)
        {
            return GetString(time, format, (HttpSessionState)null);
        }

        /// <summary>
        /// Converts the time into a calendar date of the locale before applying the caller's
        /// pattern.
        /// </summary>
        public static String GetString(DateTime time, String format, HttpSessionState s)
        {
            LFLocale locale = GetLocale(s);
            LFCalendarDate calendarDate = locale.GetCalendarFromDate("", time);
            return locale.FormatCustom(calendarDate, format);
        }

        public static String GetString(DateTime time, Locale_Format format)
        {
            return GetString(time, format, null);
        }

        public static String GetString(DateTime time, Locale_Format format, HttpSessionState s)
        {
            LFLocale locale = GetLocale(s);
            LFCalendarDate calendarDate = locale.GetCalendarFromDate("", time);
            return locale.Format(calendarDate, format);
        }

        public static String GetLongDateString(DateTime time)
        {
            return GetLongDateString(time, null);
        }

        /// <summary>
        /// Each Locale_Format method below repeats the same two steps, conversion to a calendar
        /// date and then formatting, with a different fixed format.
        /// </summary>
        public static String GetLongDateString(DateTime time, HttpSessionState s)
        {
            LFLocale locale = GetLocale(s);
            LFCalendarDate calendarDate = locale.GetCalendarFromDate("", time);
            return locale.Format(calendarDate, Locale_Format.LONG_DATE);
        }

        public static String GetShortDateString(DateTime time)
        {
            return GetShortDateString(time, (HttpSessionState)null);
        }

        public static String GetShortDateString(DateTime time, HttpSessionState s)
        {
            LFLocale locale = GetLocale(s);
            LFCalendarDate calendarDate = locale.GetCalendarFromDate("", time);
            return locale.Format(calendarDate, Locale_Format.SHORT_DATE);
        }

        public static String GetLongTimeString(DateTime time)
        {
            return GetLongTimeString(time, null);
        }

        public static String GetLongTimeString(DateTime time, HttpSessionState s)
        {
            LFLocale locale = GetLocale(s);
            LFCalendarDate calendarDate = locale.GetCalendarFromDate("", time);
            return locale.Format(calendarDate, Locale_Format.LONG_TIME);
        }

        public static String GetShortTimeString(DateTime time)
        {
            return GetShortTimeString(time, null);
        }

        public static String GetShortTimeString(DateTime time, HttpSessionState s)
        {
            LFLocale locale = GetLocale(s);
            LFCalendarDate calendarDate = locale.GetCalendarFromDate("", time);
            return locale.Format(calendarDate, Locale_Format.SHORT_TIME);
        }

        public static String GetLongDateTimeString(DateTime time)
        {
            return GetLongDateTimeString(time, null);
        }

        public static String GetLongDateTimeString(DateTime time, HttpSessionState s)
        {
            LFLocale locale = GetLocale(s);
            LFCalendarDate calendarDate = locale.GetCalendarFromDate("", time);
            return locale.Format(calendarDate, Locale_Format.LONG_DATE_TIME);
        }

        public static String GetShortDateLongTimeString(DateTime time)
        {
            return GetShortDateLongTimeString(time, (HttpSessionState)null);
        }

        /// <summary>
        /// Formats the date and time parts separately and joins them with a space, instead of using
        /// the locale's SHORT_DATE_TIME format as GetShortDateTimeString does.
        /// </summary>
        public static String GetShortDateLongTimeString(DateTime time, HttpSessionState s)
        {
            LFLocale locale = GetLocale(s);
            LFCalendarDate calendarDate = locale.GetCalendarFromDate("", time);
            return locale.Format(calendarDate, Locale_Format.SHORT_DATE) + " " + locale.Format(calendarDate, Locale_Format.LONG_TIME);
        }

        public static String GetShortDateTimeString(DateTime time)
        {
            return GetShortDateTimeString(time, (HttpSessionState)null);
        }

        public static String GetShortDateTimeString(DateTime time, HttpSessionState s)
        {
            LFLocale locale = GetLocale(s);
            LFCalendarDate calendarDate = locale.GetCalendarFromDate("", time);
            return locale.Format(calendarDate, Locale_Format.SHORT_DATE_TIME);
        }

        /// <summary>
        /// Formats with the current thread culture's standard patterns rather than the repository
        /// locale. Times from midnight yesterday onwards, future ones included, show only the short
        /// time ("t"); older ones show the short date and short time ("g"). With DateTime.Today as
        /// local midnight on a Tuesday, a Monday 07:00 time gives "t" and a Sunday 23:00 time gives
        /// "g".
        /// </summary>
        public static String GetShortBPDateTimeString(DateTime time, HttpSessionState s)
        {
            if (time >= DateTime.Today.AddDays(-1))
            {
                return time.ToString("t");             
            }
            else
            {
                return time.ToString("g");
            }
        }

        /// <summary>
        /// Picks a string table key from the largest nonzero unit and the unit just below it,
        /// adding S for a count of exactly 1 and P otherwise. For 1 day 3 hours the key is
        /// "DURATION_D_H_SP"; for either 0 or 45 seconds it is "DURATION_S_P". Negative spans have
        /// no positive component, so they land in the seconds branch.
        /// </summary>
        public static String GetShortDurationString(TimeSpan ts)
        {
            string format;

            if (ts.Days > 0) 
            {
                format = "DURATION_D_H_";
                format += ts.Days == 1 ? 'S' : 'P';
                format += ts.Hours == 1 ? 'S' : 'P';
            }
            else if (ts.Hours > 0)
            {
                format = "DURATION_H_M_";
                format += ts.Hours == 1 ? 'S' : 'P';
                format += ts.Minutes == 1 ? 'S' : 'P';
            }
            else if (ts.Minutes > 0)
            {
                format = "DURATION_M_S_";
                format += ts.Minutes == 1 ? 'S' : 'P';
                format += ts.Seconds == 1 ? 'S' : 'P';
            }
            else 
            {
                format = "DURATION_S_";
                format += ts.Seconds == 1 ? 'S' : 'P';
            }

            String localizedFormat = StringTable.GetString(format);

            // All four components are always passed, in the order days, hours, minutes, seconds.
            // Each localized string picks its units by placeholder index, {0} to {3}.
            return String.Format(localizedFormat, ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
        }

        public static string[] GetFieldStrings(LFTemplateField field, ILFFieldData data)
        {
            return GetFieldStrings(field, data, null);
        }

        public static string[] GetFieldStrings(LFTemplateField field, ILFFieldData data, HttpSessionState s)
        {
            // The field's data must come back as an object array. A null result passes through the
            // cast and yields an empty array in the core overload.
            Object[] fieldObjects = (Object[])data.get_FieldByObject(field);
            
            return GetFieldStrings(field, fieldObjects, s);
        }
        
        public static string[] GetFieldStrings(LFTemplateField field, Object[] value)
        {
            return GetFieldStrings(field, value, null);
        }

        public static string[] GetFieldStrings(LFTemplateField field, Object[] value, HttpSessionState s)
        {
            return GetFieldStrings(field.Format, field.FormatPattern, value, s);
        }

        public static string[] GetFieldStrings(FieldDefinition fieldDef, Object[] value, HttpSessionState s)
        {
            return GetFieldStrings(fieldDef.LFFormat, fieldDef.pattern, value, s);
        }      

        /// <summary>
        /// Returns an empty array for null input, and a one-element array holding null for a single
        /// null value. Otherwise each DateTime is formatted either with the custom pattern or with
        /// the Locale_Format that matches the field format. Any field format not listed is treated
        /// as a short date.
        /// </summary>
        private static string[] GetFieldStrings(Field_Format format, string pattern, Object[] value, HttpSessionState s)
        {
            if (value == null)
            {
                return new String[0];
            }

            String[] retStrings = new String[value.Length];

            if (value.Length == 1 && value[0] == null)
            {
                return retStrings;
            }

            switch (format)
            {
                case Field_Format.FF_CUSTOM_DATE:
                    int i = 0;
                    foreach (Object o in value)
                    {
                        // Values that are not DateTime are skipped, and later strings move forward
                        // to fill their place. So [date, text, date] gives [s1, s2, null], and the
                        // array keeps the input's length.
                        if (o is DateTime)
                        {
                            retStrings.SetValue(GetString((DateTime)o, pattern, s), i);
                            i++;
                        }
                    }
                    break;

                default:
                    Locale_Format lfformat;

                    switch (format)
                    {
                        case Field_Format.FF_LONGTIME:
                            lfformat = Locale_Format.LONG_TIME;
                            break;
                        case Field_Format.FF_LONGDATETIME:
                            lfformat = Locale_Format.LONG_DATE_TIME;
                            break;
                        case Field_Format.FF_LONGDATE:
                            lfformat = Locale_Format.LONG_DATE;
                            break;
                        case Field_Format.FF_SHORTTIME:
                            lfformat = Locale_Format.SHORT_TIME;
                            break;
                        case Field_Format.FF_SHORTDATETIME:
                            lfformat = Locale_Format.SHORT_DATE_TIME;
                            break;
                        case Field_Format.FF_SHORTDATE:
                            lfformat = Locale_Format.SHORT_DATE;
                            break;
                        default:
                            lfformat = Locale_Format.SHORT_DATE;
                            break;
                    }
                    int j = 0;
                    foreach (Object o in value)
                    {
                        if (o is DateTime)
                        {
                            retStrings.SetValue(GetString((DateTime)o, lfformat, s), j);
                            j++;
                        }
                    }
                    break;
            }

            return retStrings;
        }

        /// <summary>
        /// Converts a DateTime to a nice certonyx date string in the form "YYYY/MM/DD HH:mm:ss"
        /// </summary>
        /// <param name="dateTime">The DateTime to convert</param>
        /// <returns>The resulting string</returns>
        public static string DateTimeToNiceString(DateTime dateTime)
        {
            return DateTimeToNiceString(dateTime, (HttpSessionState)null);
        }

        /// <summary>
        /// Converts a DateTime to a nice certonyx date string in the form "YYYY/MM/DD HH:mm:ss"
        /// </summary>
        /// <param name="dateTime">The DateTime to convert</param>
        /// <returns>The resulting string</returns>
        public static string DateTimeToNiceString(DateTime dateTime, HttpSessionState s)
        {
            LFLocale locale = GetLocale(s);
            return DateTimeToNiceString(dateTime, locale);
        }

        /// <summary>
        /// Converts a DateTime to a nice certonyx date string in the form "YYYY/MM/DD HH:mm:ss"
        /// </summary>
        /// <param name="dateTime">The DateTime to convert</param>
        /// <returns>The resulting string</returns>
        public static string DateTimeToNiceString(DateTime dateTime, ILFLocale locale)
        {
            // Calendar types starting with "islamic" are written in day/month/year order from the
            // locale's calendar date, with unpadded day, month and year and two-digit time, for
            // example 7/9/1445 08:03:07. All other calendar types use the invariant year-first
            // pattern below.
            if (locale.CalendarType.StartsWith("islamic"))
            {
                // MTE does not currently support "DateTime.toString()" with an islamic calendar date,
                // so we need to manually construct it
                ILFCalendarDate calendarDate = (ILFCalendarDate)locale.GetCalendarFromDate("", dateTime);
                // Values of 9 or less get a leading zero, so 8 becomes "08" and 10 stays "10".
                String hourStr = calendarDate.Hour > 9 ? ("" + calendarDate.Hour) : ("0" + calendarDate.Hour);
                String minuteStr = calendarDate.Minute > 9 ? ("" + calendarDate.Minute) : ("0" + calendarDate.Minute);
                String secondStr = calendarDate.Second > 9 ? ("" + calendarDate.Second) : ("0" + calendarDate.Second);
                return string.Format("{0}/{1}/{2} {3}:{4}:{5}", calendarDate.DayOfMonth, calendarDate.Month, calendarDate.Year, hourStr, minuteStr, secondStr);
            }

            // Note that we use Gregorian native date functions here, since islamic calendar dates are converted to gregorian dates
            // by locale functions such as locale.GetCalendarFromFields().
            return dateTime.ToString(@"yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// Converts a nice certonyx date string in the form "YYYY/MM/DD HH:mm:ss" to a DateTime
        /// </summary>
        /// <param name="str">The string to convert</param>
        /// <returns>The resulting DateTime object</returns>
        public static DateTime NiceStringToDateTime(String str)
        {
            return NiceStringToDateTime(str, (HttpSessionState)null);
        }


        /// <summary>
        /// Converts a nice certonyx date string in the form "YYYY/MM/DD HH:mm:ss" to a DateTime
        /// </summary>
        /// <param name="str">The string to convert</param>
        /// <returns>The resulting DateTime object</returns>
        public static DateTime NiceStringToDateTime(String str, HttpSessionState s)
        {
            LFLocale locale = GetLocale(s);
            return NiceStringToDateTime(str, locale);
        }

        /// <summary>
        /// Converts a nice certonyx date string in the form "YYYY/MM/DD HH:mm:ss" to a DateTime
        /// </summary>
        /// <param name="str">The string to convert</param>
        /// <returns>The resulting DateTime object</returns>
        public static DateTime NiceStringToDateTime(String str, ILFLocale locale)
        {
            // The Islamic branch expects the day/month/year form that DateTimeToNiceString writes:
            // at least one space, with three slash-separated date numbers before it and three
            // colon-separated time numbers after it. Missing parts throw IndexOutOfRangeException,
            // and non-numeric parts throw FormatException.
            if (locale.CalendarType.StartsWith("islamic"))
            {
                // This case is an IslamicDateTime : DD/MM/YYYY HH:mm:ss
                string[] dateAndTime = str.Split(" ".ToCharArray());           // Split the date and time into 2 pieces
                string[] date = dateAndTime[0].Split(@"/".ToCharArray());      // Split date into it's 3 parts
                string[] time = dateAndTime[1].Split(":".ToCharArray());       // Split time into it's 3 parts

                int DD = Int32.Parse(date[0]);
                int MM = Int32.Parse(date[1]);
                int YYYY = Int32.Parse(date[2]);
                int HH = Int32.Parse(time[0]);
                int MS = Int32.Parse(time[1]);
                int SS = Int32.Parse(time[2]);
                return ((ILFCalendarDate)locale.GetCalendarFromFields("", 0, DD, MM, YYYY, HH, MS, SS)).GetOADate();
            }

            try
            {
                // The current culture's parser is tried first. Only a FormatException leads to the
                // fallback, which sets the locale's SHORT_DATE_TIME pattern to the year-first form
                // and parses with the locale.
                return DateTime.Parse(str);
            }
            catch (FormatException)
            {
                locale.set_Pattern(Locale_Format.SHORT_DATE_TIME, @"yyyy/MM/dd HH:mm:ss");
                return (DateTime)locale.Parse(str, Locale_Format.SHORT_DATE_TIME);
            }
        }

        /// <summary>
        /// Converts a DateTime to a nice certonyx date string in the form "YYYY/MM/DD HH:mm:ss", in
        /// the newer API's session locale (day/month/year for an Islamic calendar, as above).
        /// </summary>
        public static string DateTimeToNiceString(DateTime dateTime, Obnevio.RepositoryAccess.ISessionLocale locale)
        {
            // Only a locale that is a CultureInfo yields a calendar; anything else gives null,
            // both type tests fail, and the invariant year-first form is used. With Hijri or Um
            // al-Qura, the date fields come from that calendar in day/month/year order, while the
            // time stays invariant.
            Calendar calendar = (locale as CultureInfo)?.Calendar;
            if (calendar is HijriCalendar || calendar is UmAlQuraCalendar)
                return string.Format("{0}/{1}/{2} {3}", calendar.GetDayOfMonth(dateTime), calendar.GetMonth(dateTime), calendar.GetYear(dateTime),
                    dateTime.ToString("HH:mm:ss", CultureInfo.InvariantCulture));
            return dateTime.ToString(@"yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>The date as the newer API's session locale writes a short date.</summary>
        public static String GetShortDateString(DateTime time, Obnevio.RepositoryAccess.ISessionLocale locale)
        {
            return locale.Format(time, Obnevio.RepositoryAccess.LocaleFormat.ShortDate);
        }

        /// <summary>
        /// Converts a nice certonyx date string in the form "YYYY/MM/DD HH:mm:ss" (DD/MM/YYYY for an
        /// Islamic calendar) to a DateTime, in the newer API's session locale.
        /// </summary>
        public static DateTime NiceStringToDateTime(String str, Obnevio.RepositoryAccess.ISessionLocale locale)
        {
            // Mirrors DateTimeToNiceString for ISessionLocale. For Hijri or Um al-Qura, the
            // day/month/year parts are passed to the calendar as year, month, day, so "7/9/1445
            // 08:03:07" becomes year 1445, month 9, day 7 in that calendar.
            Calendar calendar = (locale as CultureInfo)?.Calendar;
            if (calendar is HijriCalendar || calendar is UmAlQuraCalendar)
            {
                string[] dateAndTime = str.Split(' ');
                string[] date = dateAndTime[0].Split('/');
                string[] time = dateAndTime[1].Split(':');
                return calendar.ToDateTime(Int32.Parse(date[2]), Int32.Parse(date[1]), Int32.Parse(date[0]),
                    Int32.Parse(time[0]), Int32.Parse(time[1]), Int32.Parse(time[2]), 0);
            }
            DateTime result;
            // Lenient parsing in the current culture comes first. ParseExact with the invariant
            // year-first pattern is the last attempt, and it throws FormatException if that also
            // fails.
            if (DateTime.TryParse(str, out result))
                return result;
            return DateTime.ParseExact(str, @"yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>A date and time the web client sends in ISO 8601 form (such as "2024-03-14T10:05:00Z").</summary>
        public static DateTime FromDateTimeServerFormat(string value)
        {
            // RoundtripKind keeps the kind the text states: a trailing Z gives a UTC DateTime, no
            // zone gives Unspecified, and an explicit offset is converted to local time.
            return DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        /// <summary>A duration as hours, minutes and seconds ("1:05:03"; days count as hours).</summary>
        public static string PrettyPrintTimeSpan(TimeSpan span)
        {
            // Negative spans print as 0:00:00. TotalHours is truncated toward zero, so 1 day, 2
            // hours, 5 minutes and 3 seconds prints as "26:05:03".
            if (span < TimeSpan.Zero)
            {
                span = TimeSpan.Zero;
            }
            return string.Format("{0}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
        }

        /// <summary>The time in the newer API's session locale, in a custom format (a null format gives the short date and long time).</summary>
        public static String GetString(DateTime time, String format, Obnevio.RepositoryAccess.ISessionLocale locale)
        {
            // An empty format is treated the same as null.
            return locale.FormatCustom(time, string.IsNullOrEmpty(format) ? "G" : format);
        }

        public static String GetShortDateLongTimeString(DateTime time, Obnevio.RepositoryAccess.ISessionLocale locale)
        {
            // Joins the short date and the locale's Time format with a space, matching the layout
            // of the session-based overload.
            return locale.Format(time, Obnevio.RepositoryAccess.LocaleFormat.ShortDate) + " " + locale.Format(time, Obnevio.RepositoryAccess.LocaleFormat.Time);
        }

        public static String GetShortDateTimeString(DateTime time, Obnevio.RepositoryAccess.ISessionLocale locale)
        {
            return locale.Format(time, Obnevio.RepositoryAccess.LocaleFormat.ShortDateTime);
        }
    }
}
