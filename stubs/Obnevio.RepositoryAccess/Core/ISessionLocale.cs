// Stand-in for the repository client SDK: formatting of values in a session's culture and time zone.
using System;

namespace Obnevio.RepositoryAccess
{
    public partial interface ISessionLocale
    {
        Session Session { get; }
        string ShortDatePattern { get; set; }
        string ShortTimePattern { get; }
        string FormatCustom(object value, string pattern);
        string Format(object value, LocaleFormat format);
        DateTime ToLocalTime(DateTime utc);
        /// <summary>The session's culture.</summary>
        System.Globalization.CultureInfo Locale { get; }
    }
}
