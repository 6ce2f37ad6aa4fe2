// Stand-in for the repository client SDK: default formatting, parsing and keeping of a session's culture.
using System;
using System.Globalization;

namespace Obnevio.RepositoryAccess
{
    public partial class SessionLocale
    {
        /// <summary>A date as a short date, anything else as General.</summary>
        public string Format(object value)
        {
            return Format(value, value is DateTime ? LocaleFormat.ShortDate : LocaleFormat.Default);
        }

        /// <summary>A date written in the culture's short date pattern (or any form the culture reads).</summary>
        public object Parse(string text)
        {
            DateTime date;
            if (DateTime.TryParseExact(text, ShortDatePattern, this, DateTimeStyles.AllowWhiteSpaces, out date))
                return date;
            return DateTime.Parse(text, this);
        }

        /// <summary>Makes this culture the session's.</summary>
        public void Save()
        {
            m_session.Locale = this;
        }
    }
}
