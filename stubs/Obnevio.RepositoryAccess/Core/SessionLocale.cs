// Stand-in for the repository client SDK: a session's culture, used to format dates and numbers.
using System;
using System.Globalization;

namespace Obnevio.RepositoryAccess
{
    public partial class SessionLocale : CultureInfo, ISessionLocale
    {
        readonly Session m_session;

        public SessionLocale(Session session) : base(session.Locale.Name)
        {
            m_session = session;
        }

        public Session Session { get { return m_session; } }

        public string ShortDatePattern { get { return DateTimeFormat.ShortDatePattern; } set { DateTimeFormat.ShortDatePattern = value; } }

        public string ShortTimePattern { get { return DateTimeFormat.ShortTimePattern; } }

        /// <summary>Dates are stored in UTC; the session shows them in the machine's time zone.</summary>
        public DateTime ToLocalTime(DateTime utc)
        {
            return DateTime.SpecifyKind(utc, DateTimeKind.Utc).ToLocalTime();
        }

        public string FormatCustom(object value, string pattern)
        {
            if (value == null)
                return "";
            var formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(pattern, this) : value.ToString();
        }

        public string Format(object value, LocaleFormat format)
        {
            if (value == null)
                return "";
            switch (format)
            {
                case LocaleFormat.Decimal: return FormatCustom(value, "N");
                case LocaleFormat.Currency: return FormatCustom(value, "C");
                case LocaleFormat.Date: return FormatCustom(value, "D");
                case LocaleFormat.ShortDate: return FormatCustom(value, "d");
                case LocaleFormat.Time: return FormatCustom(value, "T");
                case LocaleFormat.ShortTime: return FormatCustom(value, "t");
                case LocaleFormat.ShortDateTime: return FormatCustom(value, "g");
                case LocaleFormat.LongDateTime: return FormatCustom(value, "F");
                default: return Convert.ToString(value, this);
            }
        }
    }
}
