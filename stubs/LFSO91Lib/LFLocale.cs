// Stand-in for the repository's older COM API (LFSO91Lib): the LFLocale object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFLocale : ILFLocale
    {
        /// <summary>A date (LFCalendarDate or DateTime) or number in the locale's format of that kind.</summary>
        public string Format(object p0, Locale_Format p1)
        {
            System.Globalization.CultureInfo culture = Culture;
            LFCalendarDate calendarDate = p0 as LFCalendarDate;
            object value = calendarDate != null ? calendarDate.GetOADate() : p0;
            if (value is System.DateTime)
            {
                System.DateTime time = (System.DateTime)value;
                switch (p1)
                {
                    case Locale_Format.LONG_DATE: return time.ToString("D", culture);
                    case Locale_Format.LONG_DATE_TIME: return time.ToString("F", culture);
                    case Locale_Format.LONG_TIME: return time.ToString("T", culture);
                    case Locale_Format.SHORT_DATE: return time.ToString("d", culture);
                    case Locale_Format.SHORT_TIME: return time.ToString("t", culture);
                    case Locale_Format.Loc_ISODate: return time.ToString("yyyy-MM-dd", culture);
                    case Locale_Format.Loc_ISODateTime: return time.ToString("yyyy-MM-dd hh:mm:ss tt", culture);
                    case Locale_Format.Loc_ISODateTime24: return time.ToString("yyyy-MM-dd HH:mm:ss", culture);
                    case Locale_Format.Loc_MMDDYYYY: return time.ToString("MM/dd/yyyy", culture);
                    case Locale_Format.Loc_DDMMYYYY: return time.ToString("dd/MM/yyyy", culture);
                    case Locale_Format.Loc_Time: return time.ToString("hh:mm:ss tt", culture);
                    case Locale_Format.Loc_Time24: return time.ToString("HH:mm:ss", culture);
                    default: return time.ToString("G", culture);
                }
            }
            return System.Convert.ToString(value, culture);
        }
        public string FormatCustom(object p0, object p1)
        {
            throw new System.NotSupportedException("LFLocale.FormatCustom is not kept by the repository store stand-in.");
        }
        /// <summary>The culture the locale formats in: the session's language.</summary>
        internal System.Globalization.CultureInfo Culture = System.Globalization.CultureInfo.CurrentCulture;
        public string Name { get; set; }
        public string CalendarType { get; set; }
        /// <summary>The date in the locale's calendar (p0: calendar name; the stand-in knows the Gregorian one).</summary>
        public LFCalendarDate GetCalendarFromDate(string p0, System.DateTime p1)
        {
            return new LFCalendarDate { Year = p1.Year, Month = p1.Month, DayOfMonth = p1.Day, Hour = p1.Hour, Minute = p1.Minute, Second = p1.Second };
        }
        public LFCalendarDate GetCalendarFromFields(string p0, int p1, int p2, int p3, int p4, int p5, int p6, int p7)
        {
            throw new System.NotSupportedException("LFLocale.GetCalendarFromFields is not kept by the repository store stand-in.");
        }
        public void set_Pattern(Locale_Format p0, string p1)
        {
            throw new System.NotSupportedException("LFLocale.set_Pattern is not kept by the repository store stand-in.");
        }
        public object Parse(string p0, Locale_Format p1)
        {
            throw new System.NotSupportedException("LFLocale.Parse is not kept by the repository store stand-in.");
        }
        public System.DateTime ToLocalTime(System.DateTime p0)
        {
            throw new System.NotSupportedException("LFLocale.ToLocalTime is not kept by the repository store stand-in.");
        }
        public string TimeZoneID { get; set; }
    }
}
