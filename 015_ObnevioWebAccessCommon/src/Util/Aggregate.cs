using System;
using System.Globalization;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// A summary of one column of a printable listing report: fed every value of the column
    /// (Process), it gives the summary written under the column (Label: Result), Result empty
    /// when no value could be summarized.
    /// </summary>
    [Serializable]
    public abstract partial class Aggregate
    {
        private readonly string m_labelKey;

        protected Aggregate(string labelKey)
        {
            m_labelKey = labelKey;
        }

        public abstract void Process(object value);

        /// <summary>The value of the summary, or null when there is none.</summary>
        protected abstract string Value { get; }

        /// <summary>The summary's value as the report writes it after its label, e.g. "12"; empty when there is none.</summary>
        public string Result
        {
            get { return Value ?? string.Empty; }
        }

        /// <summary>The summary's name from the string table (AGG_SUM, AGG_MAX, ...).</summary>
        public string Label
        {
            get { return StringTable.GetString(m_labelKey); }
        }

        /// <summary>The value as a number, or null when it is not one (empty cells, text).</summary>
        protected static decimal? ToNumber(object value)
        {
            if (value == null || value is DBNull || value is DateTime || value is bool)
            {
                return null;
            }
            try
            {
                if (value is string)
                {
                    decimal parsed;
                    return decimal.TryParse((string)value, NumberStyles.Any, CultureInfo.CurrentCulture, out parsed) ? parsed : (decimal?)null;
                }
                return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return null;
            }
        }

        protected static string Format(decimal value)
        {
            return value.ToString(CultureInfo.CurrentCulture);
        }
    }

    /// <summary>The largest number or latest date of the column.</summary>
    [Serializable]
    public class Max : Aggregate
    {
        private IComparable m_value;

        public Max() : base("AGG_MAX") { }

        protected Max(string labelKey) : base(labelKey) { }

        protected virtual bool Replaces(int comparison)
        {
            return comparison > 0;
        }

        public override void Process(object value)
        {
            IComparable comparable = value is DateTime ? (IComparable)value : ToNumber(value);
            if (comparable != null && (m_value == null || Replaces(comparable.CompareTo(m_value))))
            {
                m_value = comparable;
            }
        }

        protected override string Value
        {
            get
            {
                if (m_value is decimal)
                {
                    return Format((decimal)m_value);
                }
                return m_value == null ? null : m_value.ToString();
            }
        }
    }

    /// <summary>The smallest number or earliest date of the column.</summary>
    [Serializable]
    public class Min : Max
    {
        public Min() : base("AGG_MIN") { }

        protected override bool Replaces(int comparison)
        {
            return comparison < 0;
        }
    }

    /// <summary>The total of the numbers of the column.</summary>
    [Serializable]
    public class Sum : Aggregate
    {
        protected decimal m_total;
        protected int m_count;

        public Sum() : base("AGG_SUM") { }

        protected Sum(string labelKey) : base(labelKey) { }

        public override void Process(object value)
        {
            decimal? number = ToNumber(value);
            if (number.HasValue)
            {
                m_total += number.Value;
                m_count++;
            }
        }

        protected override string Value
        {
            get { return m_count == 0 ? null : Format(m_total); }
        }
    }

    /// <summary>The mean of the numbers of the column.</summary>
    [Serializable]
    public class Average : Sum
    {
        public Average() : base("AGG_AVG") { }

        protected override string Value
        {
            get { return m_count == 0 ? null : Format(Math.Round(m_total / m_count, 2)); }
        }
    }
}
