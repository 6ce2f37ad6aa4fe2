// Stand-in for the repository's older COM API (LFSO91Lib): the ILFLocale interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFLocale
    {
        string CalendarType { get; }
        LFCalendarDate GetCalendarFromDate(string p0, System.DateTime p1);
        LFCalendarDate GetCalendarFromFields(string p0, int p1, int p2, int p3, int p4, int p5, int p6, int p7);
        void set_Pattern(Locale_Format p0, string p1);
        object Parse(string p0, Locale_Format p1);
    }
}
