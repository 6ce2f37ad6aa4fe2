// Stand-in for the internationalisation library: formats numbers by a pattern such as "#,##0.00" in a locale.
using System;

namespace Obnevio.I18n
{
    public sealed class DecimalFormat : IDisposable
    {
        private readonly string m_pattern;
        private readonly Locale m_locale;

        public DecimalFormat(string pattern, Locale locale)
        {
            m_pattern = pattern;
            m_locale = locale;
        }

        public string Format(double value)
        {
            return value.ToString(m_pattern, m_locale.Culture);
        }

        public void Dispose()
        {
        }
    }
}
