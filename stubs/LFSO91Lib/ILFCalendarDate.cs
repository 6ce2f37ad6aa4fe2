// Stand-in for the repository's older COM API (LFSO91Lib): the ILFCalendarDate interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFCalendarDate
    {
        int Hour { get; }
        int Minute { get; }
        int Second { get; }
        object DayOfMonth { get; }
        object Month { get; }
        object Year { get; }
        System.DateTime GetOADate();
    }
}
