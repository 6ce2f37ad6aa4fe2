// Stand-in for the repository's older COM API (LFSO91Lib): the LFLocale object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFLocale : ILFLocale
    {
        public string Format(object p0, Locale_Format p1)
        {
            throw new System.NotSupportedException("LFLocale.Format is not kept by the repository store stand-in.");
        }
        public string FormatCustom(object p0, object p1)
        {
            throw new System.NotSupportedException("LFLocale.FormatCustom is not kept by the repository store stand-in.");
        }
        public string Name { get; set; }
        public string CalendarType { get; set; }
        public LFCalendarDate GetCalendarFromDate(string p0, System.DateTime p1)
        {
            throw new System.NotSupportedException("LFLocale.GetCalendarFromDate is not kept by the repository store stand-in.");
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
