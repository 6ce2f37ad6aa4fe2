/*
 * Groups chart rows into x-axis buckets, each holding a count per series value, and turns them
 * into label and value lists that line up by index. MyNullable wraps database values so DBNull and
 * null compare equal and sort after every real value, and Datum pairs an x value and a series
 * value with a count. DataSplitter fills a sorted dictionary keyed by x value and remembers series
 * in first-seen order. For dates, MergeBuckets fills gaps and regroups days into weeks, months or
 * years before labels are read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace WebAuditReport.ChartControl {
    class MyNullable : IComparable {
        public MyNullable(object o)
        {
            if (!(o is System.DBNull))
                m_val = o;
        }

        public override string ToString() {
            string s;
            // Null and empty strings both display as the localized no-value label.
            if (m_val == null || string.IsNullOrEmpty((s = m_val.ToString())))
                s = Resources.LocalizeStrings.NO_VALUE_CHART_LABEL;
            return s;
        }

        public object Value {
            get { return m_val; }
        }

        public override bool Equals(object obj) {
            return CompareTo(obj) == 0;
        }

        /// <summary>
        /// Consistent with Equals, which defers to CompareTo; null hashes to 0.
        /// </summary>
        public override int GetHashCode() {
            return m_val != null ? m_val.GetHashCode() : 0;
        }

        /// <summary>
        /// Null sorts after any value (a null compared with 5 gives 1), so the no-value bucket
        /// comes last. Non-null values are compared through their own IComparable.
        /// </summary>
        public int CompareTo(object other) {
            MyNullable mn = (MyNullable)other;
            if (mn.m_val == null && m_val == null) return 0;
            if (mn.m_val == null) return -1;
            if (m_val == null) return 1;
            return ((IComparable)m_val).CompareTo(mn.m_val);
        }

        private object m_val;
    }

    struct Datum : IComparable<Datum> {
        public readonly MyNullable XAxis;
        public readonly MyNullable Series;
        public readonly int Value;

        public Datum(object xAxis, object series, int value) {
            XAxis = new MyNullable(xAxis);
            Series = new MyNullable(series);
            Value = value;
        }

        /// <summary>
        /// Rows without a series column all go under the localized event-count label, forming one
        /// series.
        /// </summary>
        public Datum(object xAxis, int value) {
            XAxis = new MyNullable(xAxis);
            Series = new MyNullable(Resources.LocalizeStrings.EVENT_COUNT);
            Value = value;
        }

        /// <summary>
        /// Orders by x value first, then by series.
        /// </summary>
        public int CompareTo(Datum other) {
            int comp = XAxis.CompareTo(other.XAxis);
            if (comp == 0)
                comp = Series.CompareTo(other.Series);
            return comp;
        }
    }

    class DataSplitter {
        DataField m_xAxisCol;
        DataField m_seriesCol;
        OverallReportParams param;

        bool m_xAxisIsDate;
        public bool XAxisIsDate {
            get { return m_xAxisIsDate; }
            set {   m_xAxisIsDate = value;  }
        }

        private DateTimeUnit m_xAxisUnit = DateTimeUnit.Day;

        internal DateTimeUnit XAxisUnit {
            get { return m_xAxisUnit; }
            set {
                m_xAxisUnit = value;
                XAxisIsDate = true;
            }
        }

        bool m_reverseXAxis;
        public bool ReverseXAxis {
            get { return m_reverseXAxis; }
            set { m_reverseXAxis = value; }
        }

        /// <summary>
        /// Counts distinct x-axis buckets, not series.
        /// </summary>
        public int SeriesValueCount {
            get {
                return m_dict.Count;
            }
        }

        /// <summary>
        /// Outer keys are x values in sorted order and inner keys are series values. Every list
        /// returned below walks this order, so labels and values match by index.
        /// </summary>
        SortedDictionary<MyNullable, SortedDictionary<object, int>>/*xaxis, series, value*/ m_dict = new SortedDictionary<MyNullable, SortedDictionary<object, int>>();
        /// <summary>
        /// Series in first-seen order; GetSeriesValues and GetSeriesName index into it.
        /// </summary>
        List<object> m_series = new List<object>();

        internal DataSplitter(List<Datum> data, DataField xAxisCol, DataField seriesCol) {
            m_xAxisCol = xAxisCol;
            m_seriesCol = seriesCol;


            foreach (Datum d in data) {
                SortedDictionary<object, int> dxAxis;
                if (!m_dict.TryGetValue(d.XAxis, out dxAxis))
                    m_dict[d.XAxis] = dxAxis = new SortedDictionary<object, int>();

                // A repeated x and series pair overwrites the earlier count, so the last row wins.
                dxAxis[d.Series] = d.Value;
                if (!m_series.Contains(d.Series))
                    m_series.Add(d.Series);
            }
        }
        /// <summary>
        /// param is read only when formatting non-date labels through a display filter.
        /// </summary>
        internal DataSplitter(List<Datum> data, DataField xAxisCol, DataField seriesCol, OverallReportParams param)
            : this(data, xAxisCol, seriesCol) {
            this.param = param;

        }

        public int SeriesCount {
            get {
                return m_series.Count;
            }
        }

        /// <summary>
        /// Date labels depend on XAxisUnit: the full date-time for Hour, a week-of text, the month
        /// name, the year number, or the short date otherwise. Other axes use the column's display
        /// filter when there is one.
        /// </summary>
        internal IEnumerable<object> GetAxisValues() {
            var results = new List<object>();

            if (XAxisIsDate) {
                foreach (MyNullable val in m_dict.Keys) {
                    if (val.Value == null) {
                        results.Add(Resources.LocalizeStrings.NO_VALUE_CHART_LABEL);
                    }
                    else {
                        DateTime d = (DateTime)val.Value;
                        switch (XAxisUnit) {
                        case DateTimeUnit.Hour:
                            results.Add(d.ToString());
                            break;
                        case DateTimeUnit.Week:
                            results.Add(string.Format(Resources.LocalizeStrings.WEEK_OF, d.ToShortDateString()));
                            break;
                        case DateTimeUnit.Month:
                            // MonthNames is zero-based, hence Month - 1; the year is not shown.
                            results.Add(System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat.MonthNames[d.Month - 1]);
                            break;
                        case DateTimeUnit.Year:
                            results.Add(d.Year);
                            break;
                        default:
                            results.Add(d.ToShortDateString());
                            break;
                        }
                    }
                }
            }
            else {
                foreach (MyNullable val in m_dict.Keys)
                    if (val.Value == null)
                        results.Add(Resources.LocalizeStrings.NO_VALUE_CHART_LABEL);
                    else {
                        DisplayFilter filter = m_xAxisCol.DisplayFilter;
                        if (filter == null) {
                            results.Add(val.Value.ToString());
                        }
                        else {
                            results.Add(m_xAxisCol.DisplayFilter.FormatForChart(param, val.Value).ToString());
                        }
                    }
            }

            // Reversed here and in GetSeriesValues alike, so the two stay aligned.
            if (ReverseXAxis)
                results.Reverse();
            return results;
        }

        /// <summary>
        /// Returns one count per x bucket for series i, with 0 where the bucket has no row for it.
        /// Empty buckets added by PreventEmptyBuckets therefore show as zero.
        /// </summary>
        internal List<int> GetSeriesValues(int i) {
            object series = m_series[i];
            List<int> results = new List<int>();

            int value;
            foreach (var xAxisEntry in m_dict) {
                if (!xAxisEntry.Value.TryGetValue(series, out value))
                    value = 0;
                results.Add(value);
            }
            if (ReverseXAxis)
                results.Reverse();
            return results;
        }

        /// <summary>
        /// Uses the series column's display filter when present, passing no report params.
        /// </summary>
        internal string GetSeriesName(int i) {
            if (m_seriesCol != null && m_seriesCol.DisplayFilter != null)
                return m_seriesCol.DisplayFilter.FormatForChart(null, m_series[i]).ToString();
            return m_series[i].ToString();
        }

        /// <summary>
        /// Setting XAxisUnit also marks the axis as dates. Gaps are filled first; for Day that is
        /// all. Otherwise every key is floored to its period and counts of the same series are
        /// summed, so the 5th and 20th of one month both land on the 1st. The null date bucket is
        /// dropped by this merge.
        /// </summary>
        internal void MergeBuckets(DateTimeUnit u) {
            XAxisUnit = u;
            PreventEmptyBuckets();
            // Exit if there's nothing to do
            if (u == DateTimeUnit.Day)
                return;

            var result = new SortedDictionary<MyNullable, SortedDictionary<object, int>>();
            foreach (var entry in m_dict) {
                if (entry.Key.Value == null)
                    continue;
                DateTime val = (DateTime)entry.Key.Value;
                DateTime floorVal = Floor(val, u);
                SortedDictionary<object, int> dict;
                if (result.TryGetValue(new MyNullable(floorVal), out dict)) {
                    var dict2 = entry.Value;
                    foreach (var kvp in dict2) {
                        if (dict.ContainsKey(kvp.Key))
                            dict[kvp.Key] += kvp.Value;
                        else
                            dict[kvp.Key] = kvp.Value;
                    }
                }
                else {
                    result[new MyNullable(floorVal)] = new SortedDictionary<object, int>(entry.Value);
                }
            }

            m_dict = result;
        }

        /// <summary>
        /// Adds an empty bucket at each step of XAxisUnit from the earliest date up to the latest,
        /// so missing periods appear as zero: with Day and keys on the 1st and 4th, the 2nd and 3rd
        /// are added. With one key or none there is nothing to fill.
        /// </summary>
        void PreventEmptyBuckets() {
            if (m_dict.Count <= 1)
                return;
            for (DateTime max = Max(m_dict.Keys), val = Min(m_dict.Keys);
                 val < max; val = Increment(val, XAxisUnit))
                if (!m_dict.ContainsKey(new MyNullable(val)))
                    m_dict[new MyNullable(val)] = new SortedDictionary<object, int>();
        }

        /// <summary>
        /// Null keys are skipped; with no dates Max stays MinValue and Min stays MaxValue, so the
        /// fill loop never runs.
        /// </summary>
        private DateTime Max(IEnumerable<MyNullable> values) {
            DateTime result = DateTime.MinValue;
            foreach (MyNullable val in values) {
                if (val.Value == null) continue;
                DateTime d = (DateTime)val.Value;
                if (result < d)
                    result = d;
            }
            return result;
        }

        private DateTime Min(IEnumerable<MyNullable> values) {
            DateTime result = DateTime.MaxValue;
            foreach (MyNullable val in values) {
                if (val.Value == null) continue;
                DateTime d = (DateTime)val.Value;
                if (result > d)
                    result = d;
            }
            return result;
        }

        /// <summary>
        /// Step size for gap filling; an unknown unit throws ArgumentException.
        /// </summary>
        private DateTime Increment(DateTime intervalStart, DateTimeUnit dateTimeUnit) {
            switch (dateTimeUnit) {
            case DateTimeUnit.Hour:
                return intervalStart.AddHours(1);
            case DateTimeUnit.Day:
                return intervalStart.AddDays(1);
            case DateTimeUnit.Week:
                return intervalStart.AddDays(7);
            case DateTimeUnit.Month:
                return intervalStart.AddMonths(1);
            case DateTimeUnit.Year:
                return intervalStart.AddYears(1);
            default:
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Truncates to the start of the unit's period. A week starts on the current UI culture's
        /// first day of the week, found by stepping back at most six days.
        /// </summary>
        private DateTime Floor(DateTime val, DateTimeUnit dateTimeUnit) {
            switch (dateTimeUnit) {
            case DateTimeUnit.Hour:
                return new DateTime(val.Year, val.Month, val.Day, val.Hour, 0, 0);
            case DateTimeUnit.Day:
                return new DateTime(val.Year, val.Month, val.Day);
            case DateTimeUnit.Week:
                var floorDay = Floor(val, DateTimeUnit.Day);
                // populate with first day of the week of the current culture.
                while (floorDay.DayOfWeek != System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat.FirstDayOfWeek) {
                    floorDay = floorDay.AddDays(-1);
                }
                return floorDay;

            case DateTimeUnit.Month:
                return new DateTime(val.Year, val.Month, 1);
            case DateTimeUnit.Year:
                return new DateTime(val.Year, 1, 1);
            default:
                throw new ArgumentException();
            }
        }
    }
}
