using System;
using System.Globalization;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common.Util
{
    public partial class DateTimeUtil
    {
        /// <summary>A date and time as the web client reads it back (FromDateTimeServerFormat): ISO 8601, "Z" for a UTC time.</summary>
        public static string ToDateTimeServerFormat(DateTime value)
        {
            return value.ToString(value.Kind == DateTimeKind.Utc ? "yyyy-MM-dd'T'HH:mm:ss'Z'" : "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>A date and time in a field's format in the session locale; a pattern (a custom format) wins.</summary>
        public static string GetFieldString(FieldFormat format, string pattern, DateTime time, ISessionLocale locale)
        {
            if (!string.IsNullOrEmpty(pattern))
            {
                return locale.FormatCustom(time, pattern);
            }
            switch (format)
            {
                case FieldFormat.LongDate: return locale.Format(time, LocaleFormat.Date);
                case FieldFormat.Time:
                case FieldFormat.LongTime: return locale.Format(time, LocaleFormat.Time);
                case FieldFormat.ShortTime: return locale.Format(time, LocaleFormat.ShortTime);
                case FieldFormat.ShortDateTime: return locale.Format(time, LocaleFormat.ShortDateTime);
                case FieldFormat.LongDateTime: return locale.Format(time, LocaleFormat.LongDateTime);
                default: return locale.Format(time, LocaleFormat.ShortDate);
            }
        }
    }
}
