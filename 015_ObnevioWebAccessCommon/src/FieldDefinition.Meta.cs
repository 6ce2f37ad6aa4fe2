using System;
using System.Globalization;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    public partial class FieldDefinition
    {
        /// <summary>
        /// A number in the field format, in the session's locale: a pattern (a custom format) wins;
        /// a currency format names the culture whose currency is shown (the session's when empty).
        /// </summary>
        public static string FormatAndLocalizeNumber(WARepository repo, decimal value, FieldFormat format, string pattern, string currencyFormat)
        {
            ISessionLocale locale = repo.SessionAdapter.GetSessionLocale();
            if (!string.IsNullOrEmpty(pattern))
            {
                return locale.FormatCustom(value, pattern);
            }
            switch (format)
            {
                case FieldFormat.Decimal: return locale.Format(value, LocaleFormat.Decimal);
                case FieldFormat.Currency:
                    return string.IsNullOrEmpty(currencyFormat) ? locale.Format(value, LocaleFormat.Currency) : value.ToString("C", CultureInfo.GetCultureInfo(currencyFormat));
                case FieldFormat.Percent: return locale.FormatCustom(value, "P");
                case FieldFormat.Scientific: return locale.FormatCustom(value, "E");
                default: return locale.Format(value, LocaleFormat.Default);
            }
        }

        /// <summary>A date and time (a DateTime or its text) in the field format, in the session's locale; a pattern (a custom format) wins.</summary>
        public static string FormatDateTime(WARepository repo, object value, FieldFormat format, string pattern)
        {
            ISessionLocale locale = repo.SessionAdapter.GetSessionLocale();
            DateTime time = value is DateTime ? (DateTime)value : DateTime.Parse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            return Obnevio.WebAccess.Common.Util.DateTimeUtil.GetFieldString(format, pattern, time, locale);
        }
    }
}
