/*
 * Sorts past dates into relative buckets: today, yesterday, a day of this week, one to three weeks
 * back, earlier this month, last month or older. The constructor fixes three anchors: today's
 * date, the culture's first day of this week, and the first of this month. GetBin compares a date
 * with those anchors in a fixed order, and the first test that matches decides the bin.
 */
using System;
using System.Threading;
using System.Globalization;

namespace Web.Util.Collections
{
    // Eg: __Today__
    //     __Yesterday__
    //     __Tuesday__
    //     __Monday__
    //     __Sunday__
    //     __LastWeek__   : Within the 7 days before the *start of this week*
    //     __TwoWeeksAgo__
    //     __ThreeWeeksAgo__
    //     __EarlierThisMonth__
    //     __LastMonth__
    //     __Older__
    public class DateBinner
    {
        DayOfWeek FirstDayOfWeek { get; set; }

        /// <summary>
        /// Captured once when the instance is created; every bin is measured from this date, not
        /// from the moment GetBin runs.
        /// </summary>
        DateTime m_today = DateTime.Now.Date;

        DateTime m_firstDayOfThisWeek;
        DateTime m_firstDayOfThisMonth;

        public DateBinner() : this(Thread.CurrentThread.CurrentCulture) { }
        
        public DateBinner(CultureInfo ci)
        {
            FirstDayOfWeek = ci.DateTimeFormat.FirstDayOfWeek;

            m_firstDayOfThisWeek = m_today;
            // Steps back at most six days. For example, if today is a Wednesday and the culture
            // starts weeks on Sunday, the loop stops three days back on Sunday.
            while (m_firstDayOfThisWeek.DayOfWeek != FirstDayOfWeek)
            {
                m_firstDayOfThisWeek = m_firstDayOfThisWeek.AddDays(-1);
            }

            m_firstDayOfThisMonth = new DateTime(m_today.Year, m_today.Month, 1);
        }

        public BinType GetBin(DateTime date)
        {
            // Time of day is dropped, so any moment of today bins as Today and a later time today
            // does not throw.
            date = date.Date;
            if (date > m_today)
            {
                throw new Exception("can only bin dates in the past");
            }
            if (date == m_today)
            {
                return BinType.Today;
            }
            if (date == m_today.AddDays(-1))
            {
                return BinType.Yesterday;
            }

            // Reached only for days of this week before yesterday. The bin is 8 minus DayOfWeek,
            // with Sunday as 0, so Monday gives 7, Saturday gives 2 and Sunday gives 8.
            if (date >= m_firstDayOfThisWeek)
            {
                return (BinType)(8 - (int)date.DayOfWeek);
            }

            // Each week bin spans seven days back from the week start. LastWeek covers the 7 days
            // before it, TwoWeeksAgo the 7 before those, and ThreeWeeksAgo the next 7.
            if (date >= m_firstDayOfThisWeek.AddDays(-7))
            {
                return BinType.LastWeek;
            }
            if (date >= m_firstDayOfThisWeek.AddDays(-14)) 
            {
                return BinType.TwoWeeksAgo;
            }
            if (date >= m_firstDayOfThisWeek.AddDays(-21))
            {
                return BinType.ThreeWeeksAgo;
            }

            // Only dates more than 21 days before the week start get here, so a date of this month
            // within those three weeks already has a week bin.
            if (date >= m_firstDayOfThisMonth)
            {
                return BinType.EarlierThisMonth;
            }
            if (IsLastMonth(date))
            {
                return BinType.LastMonth;
            }
            return BinType.Older;
        }

        private bool IsLastMonth(DateTime date)
        {
              // The second clause covers a December date when today is in January, since
              // date.Month + 1 would be 13 there.
              return (m_today.Year == date.Year && m_today.Month == date.Month + 1) ||
                     (m_today.Year == date.Year + 1 && m_today.Month == 1 && date.Month == 12);
        }
    }
}
