using System;
using System.Threading;
using System.Web;
using Obnevio.RepositoryAccess;
using Obnevio.I18n;
using System.Web.Configuration;
using System.Data.SQLite;
using System.Linq;

namespace Obnevio.WebAccess.Common.Util
{
    [Serializable]
    public class BrowserLocaleInfo
    {
        public bool initializedOffset = false;
        public int utcOffset = 0;
        public int dstOffset = 0;
        public string thousandsSeparator = null;
        public string decimalSeparator = null;
    }
    public class Culture
    {

        [Serializable]
        public class NumberSeparators
        {
            public string DecimalSeparator = ".";
            public string ThousandsSeparator = ",";
        }
        

        /// <summary>
        /// Matches on the first two characters only, as a prefix of each installed key, ignoring
        /// case; for example "de-AT" matches an installed "de" or "de-DE".
        /// </summary>
        private static bool HasInstalledLangauge(string[] langs,string test)
        {
            if (test.Length > 2) //compare on 2 characters for language id's
            {
                test = test.Substring(0, 2);
            }
            foreach (string i in langs)
            {
                if (i.IndexOf(test, 0, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Never throws: unknown cultures fall back to the neutral two-letter culture, then to
        /// en-US.
        /// </summary>
        private static System.Globalization.CultureInfo GetCultureInfo(string cultureString)
        {
            try
            {
                // zh-CHS and zh-CHT are the values FindDefaultLanguage returns for Chinese, so
                // they must be mapped here before CreateSpecificCulture sees them.
                if(cultureString.Equals("zh-CHS", StringComparison.CurrentCultureIgnoreCase))
                {
                    // .NET no longer supports zh-CHS, replace with appropriate culture
                    return System.Globalization.CultureInfo.CreateSpecificCulture("zh-CN");
                }
                if (cultureString.Equals("zh-CHT", StringComparison.CurrentCultureIgnoreCase))
                {
                    // .NET no longer supports zh-CHT, replace with appropriate culture
                    return System.Globalization.CultureInfo.CreateSpecificCulture("zh-HK");
                }
                try
                {
                    return System.Globalization.CultureInfo.CreateSpecificCulture(cultureString);
                }
                catch
                {
                    // For example "xx-YY" retries as "xx"; a string of two characters or fewer has
                    // nothing shorter to try, so it rethrows to the outer fallback.
                    if (cultureString.Length > 2)
                        return System.Globalization.CultureInfo.CreateSpecificCulture(cultureString.Substring(0, 2)); // fall back to generic culture
                    throw;
                }
            }
            catch
            {
                // culture is not installed on system, replace with en-US
                return new System.Globalization.CultureInfo("en-US");
            }

        }
        /// <summary>
        /// Turns the UI culture name into the short form used by the language lookup; cultures not
        /// listed reduce to their lowercase two-letter prefix, so "de-DE" becomes "de".
        /// </summary>
        public static string GetCurrentCultureName()
        {
            string cultureName = Thread.CurrentThread.CurrentUICulture.Name;
            switch (cultureName)
            {
                //The cases below either have a name in the LF culture lookup table that doesn't match the CultureInfo Names in .NET or don't have the entire Culture name but match a LF Culture name
                case "en-US":
                    cultureName = "en";
                    break;
                case "ar-SA":
                    cultureName = "ar";
                    break;
                case "es-ES":
                    cultureName = "es";
                    break;
                case "fr-FR":
                    cultureName = "fr";
                    break;
                case "it-IT":
                    cultureName = "it";
                    break;
                case "pt-BR":
                    cultureName = "pt-br";
                    break;
                case "zh-CN":
                    cultureName = "zh-cn";
                    break;
                case "zh-HK":
                    cultureName = "zh-hk";
                    break;
                case "th-TH":
                    cultureName = "th";
                    break;
                default:
                    // The invariant culture has an empty name, which this length check leaves
                    // unchanged.
                    if (cultureName.Length >= 2)
                    {
                        cultureName = cultureName.Substring(0,2).ToLowerInvariant();
                    }
                    break;
            }
            return cultureName;
        }
        /// <summary>
        /// A missing or empty argument takes the value of the other one; when both are empty,
        /// neither culture changes.
        /// </summary>
        public static void SetThreadCulture(string cultureString, string uiCultureString="")
        {
            //If both are passed in, use both
            if (!string.IsNullOrEmpty(cultureString) && !string.IsNullOrEmpty(uiCultureString))
            {
                SetThreadCurrentCulture(cultureString);
                SetThreadCurrentUICulture(uiCultureString);
            }
            //If we're only passed one, but not the other
            else if (!string.IsNullOrEmpty(cultureString) && string.IsNullOrEmpty(uiCultureString))
            {
                SetThreadCurrentCulture(cultureString);
                SetThreadCurrentUICulture(cultureString);
            }
            else if (string.IsNullOrEmpty(cultureString) && !string.IsNullOrEmpty(uiCultureString))
            {
                SetThreadCurrentCulture(uiCultureString);
                SetThreadCurrentUICulture(uiCultureString);
            }
        }
        public static void SetThreadCurrentCulture(string cultureString)
        {
            try
            {
                Thread.CurrentThread.CurrentCulture = GetCultureInfo(cultureString);
            }
            catch
            {
                // culture is not installed on system, replace with en-US
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            }
        }
        public static void SetThreadCurrentUICulture(string cultureString)
        {
            try
            {
                // The UI culture is only set to a language that is installed; any other falls back
                // to the configured default, which is "en" when nothing installed matches.
                if (HasInstalledLangauge(WAConfigHelper.GetConfiguration().InstalledLanguages.Keys.ToArray(), cultureString))
                {
                    Thread.CurrentThread.CurrentUICulture = GetCultureInfo(cultureString);
                }
                else
                {
                    Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture(FindDefaultLanguage(null));
                }
            }
            catch
            {
                // culture is not installed on system, replace with en-US
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
            }
        }
        /// <summary>
        /// The first browser language drives number and date formatting, whether or not it is an
        /// installed UI language.
        /// </summary>
        public static void SetBrowserDefaultCulture(HttpRequest request)
        {
            if (request.UserLanguages == null || request.UserLanguages.Length == 0) // occurs when browser configuration language list is empty
                SetThreadCurrentCulture("en-US");
            else
                SetThreadCurrentCulture(request.UserLanguages[0]);
        }
        public static void SetBrowserDefaultUICulture(HttpRequest request)
        {
            SetThreadCurrentUICulture(FindDefaultLanguage(request.UserLanguages));
        }
        

        /// <summary>
        /// Walks the browser languages in the order given and returns the first usable one, else
        /// "en". Chinese is checked before installed languages, so any "zh" entry returns zh-CHT or
        /// zh-CHS even when Chinese is not installed.
        /// </summary>
        public static string FindDefaultLanguage(string[] acceptLanguages)
        {
            string[] installed = WAConfigHelper.GetConfiguration().InstalledLanguages.Keys.ToArray();
            if (acceptLanguages != null)
            {
                for(int i =0;i<acceptLanguages.Length;i++)
                {
                    string accept_trimmed = acceptLanguages[i];
                    // Drops a quality suffix, so "fr-CA;q=0.8" becomes "fr-CA", and its front part
                    // becomes "FR".
                    if (accept_trimmed.Contains(";"))
                    {
                        accept_trimmed = accept_trimmed.Substring(0, accept_trimmed.IndexOf(';'));
                    }

                    string accept_front = accept_trimmed;
                    if (accept_front.Contains("-"))
                    {
                        accept_front = accept_front.Substring(0, accept_front.IndexOf('-'));
                    }
                    accept_front = accept_front.ToUpper();

                    if (string.Equals(accept_trimmed, "zh-hant", StringComparison.InvariantCultureIgnoreCase) ||
                        string.Equals(accept_trimmed, "zh-hk", StringComparison.InvariantCultureIgnoreCase) ||
                        string.Equals(accept_trimmed, "zh-tw", StringComparison.InvariantCultureIgnoreCase) ||
                        string.Equals(accept_trimmed, "zh-mo", StringComparison.InvariantCultureIgnoreCase) ||
                        string.Equals(accept_trimmed, "zh-hant-cn", StringComparison.InvariantCultureIgnoreCase))
                    {
                        return "zh-CHT";

                    }
                    else if (accept_trimmed.StartsWith("zh", StringComparison.InvariantCultureIgnoreCase))
                    {
                        return "zh-CHS";
                    }
                    else if (i == 0 && installed.Length == 0)
                    {
                        return accept_trimmed;
                    }
                    else if(installed.Contains(accept_trimmed, StringComparer.OrdinalIgnoreCase) || installed.Contains(accept_front, StringComparer.OrdinalIgnoreCase))
                    {
                        return accept_trimmed;
                    }
                }

            }

            return "en";

        }

        /// <summary>
        /// Reads the separators from the session locale and never throws; on any failure it falls
        /// back to "." and ",".
        /// </summary>
        public static NumberSeparators GetLocaleNumberSeparators(WARepository repo)
        {
            NumberSeparators seps = new NumberSeparators();
            try
            {
                // Formatting 1.2 gives a string such as "1.2" or "1,2", so index 1 holds the
                // decimal separator; a digit there means the format did not work as expected, and
                // it is treated as unknown.
                var format = repo.SessionAdapter.GetSessionLocale().Format((float)1.2,LocaleFormat.DEFAULT);
                seps.DecimalSeparator = format[1].ToString();
                int test = 0;
                if (int.TryParse(seps.DecimalSeparator, out test))
                {
                    seps.DecimalSeparator = "";
                }
            }
            catch (Exception err)
            {
                Logger.LogDebugException(err);
            }
            //If something goes wrong with the decimal we assume it's the same as en_US, another important thing to note as mentioned later is that a figure of 1000
            //was inputted to figure out the thousands separator. If a decimal is incorrectly used later by whoever is accessing these numbers, it could result
            //in a value that is a thousand times too big. Getting a decimal right makes it much safer to use the thousands separator.
            if (string.IsNullOrEmpty(seps.DecimalSeparator))
            {
                seps.DecimalSeparator = ".";
            }
            try
            {
                // Formatting 1000.0 with "#,##0.00" gives a string such as "1,000.00" or "1
                // 000,00", so index 1 holds the grouping separator; a digit there means the locale
                // does not group, and the value is treated as unknown.
                using (var locale = Locale.CreateFromName(repo.SessionAdapter.GetSessionLocale().LocaleName))
                using (DecimalFormat format = new DecimalFormat("#,##0.00", locale))
                {
                    //NOTE: while we want a value like Russia to return a decimal value with an acceptable but odd thousands spearator, in the case of something like the Netherlands, where
                    //the thousands separator isn't a space like most cultures, or something like Switzerland, where the thousands separator apostrophe isn't the standard, we're unsure
                    //what the percentage of cases will be where might be users typing in thousands amounts. If the decimal separator is wrong it could be a much bigger issue in the case
                    //thousands separator is right, because the value will be a thousand times too big if used incorrectly. Right now we're only using the thousands separator on durations.
                    string str = format.Format(1000.0);
                    seps.ThousandsSeparator = str[1].ToString();
                }
                int test = 0;
                if (int.TryParse(seps.ThousandsSeparator, out test))
                {
                    seps.ThousandsSeparator = "";
                }
            }
            catch (Exception err)
            {
                Logger.LogDebugException(err);
            }
            if (string.IsNullOrEmpty(seps.ThousandsSeparator))
            {
                seps.ThousandsSeparator = ",";
            }
            // If both separators came out equal, numbers could not be parsed unambiguously, so
            // grouping is dropped and the decimal separator wins.
            if (seps.ThousandsSeparator == seps.DecimalSeparator)
            {
                seps.ThousandsSeparator = "";
            }
            return seps;
        }
        /// <summary>
        /// Retrieves the short date pattern for the current thread's UI culture, but converts it
        /// to the order of M, D, and Y characters instead e.g. "M/d/yyyy", "dd/MM/yyyy", "yyyy.MM.dd".
        /// </summary>
        /// <remarks>
        /// This method should be safe to call in the context of any WebRequest.
        /// </remarks>
        public static string GetLFDateFormatFromCurrentThreadCulture()
        {
            // Keeps the first d, m and y in the pattern in order, so "dd/MM/yyyy" yields "DMY" and
            // "yyyy.MM.dd" yields "YMD". Patterns missing one of the three, and any failure, give
            // "MDY".
            try
            {
                string shortDatePattern = Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortDatePattern;
                string result = "";
                string lcSDP = shortDatePattern.ToLower();
                for (int i = 0; i < lcSDP.Length; i++)
                {
                    char c = lcSDP[i];
                    if (c == 'd' && !result.Contains("D"))
                    {
                        result += "D";
                    }
                    else if (c == 'm' && !result.Contains("M"))
                    {
                        result += "M";
                    }
                    else if (c == 'y' && !result.Contains("Y"))
                    {
                        result += "Y";
                    }
                }
                return (result.Length == 3) ? result : "MDY";
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                return "MDY";
            }
        }
    }



}
