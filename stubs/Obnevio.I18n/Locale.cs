// Stand-in for the internationalisation library: a locale by name ("en-US" or "en_US"), as a .NET culture.
using System;
using System.Globalization;

namespace Obnevio.I18n
{
    public sealed class Locale : IDisposable
    {
        private Locale(CultureInfo culture)
        {
            Culture = culture;
        }

        internal CultureInfo Culture { get; private set; }

        public static Locale CreateFromName(string name)
        {
            return new Locale(CultureInfo.GetCultureInfo((name ?? "").Replace('_', '-')));
        }

        public void Dispose()
        {
        }
    }
}
