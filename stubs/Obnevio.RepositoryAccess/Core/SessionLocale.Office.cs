// Stand-in for the repository client SDK: reading a value written in the session's culture, and the session's time zone and calendar.
using System;
using System.Globalization;

namespace Obnevio.RepositoryAccess
{
    public partial class SessionLocale
    {
        public object Parse(string text, LocaleFormat format)
        {
            switch (format)
            {
                case LocaleFormat.Number:
                case LocaleFormat.Currency:
                    return decimal.Parse(text, NumberStyles.Any, this);
                case LocaleFormat.ShortDate:
                    return Parse(text);
                default:
                    return DateTime.Parse(text, this);
            }
        }

        public string TimeZoneId { get { return TimeZoneInfo.Local.Id; } }

        /// <summary>The calendar dates are shown in (the culture's).</summary>
        public string CalendarType { get { return Calendar.GetType().Name.Replace("Calendar", ""); } }
    }
}
