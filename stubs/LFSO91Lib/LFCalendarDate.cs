// Stand-in for the repository's older COM API (LFSO91Lib): the LFCalendarDate object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFCalendarDate : ILFCalendarDate
    {
        public int Hour { get; set; }
        public int Minute { get; set; }
        public int Second { get; set; }
        public object DayOfMonth { get; set; }
        public object Month { get; set; }
        public object Year { get; set; }
        /// <summary>The date and time (Gregorian).</summary>
        public System.DateTime GetOADate()
        {
            return new System.DateTime(System.Convert.ToInt32(Year), System.Convert.ToInt32(Month), System.Convert.ToInt32(DayOfMonth), Hour, Minute, Second);
        }
    }
}
