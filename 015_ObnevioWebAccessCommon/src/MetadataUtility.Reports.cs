using System.Globalization;

namespace Obnevio.WebAccess.Common
{
    public partial class MetadataUtility
    {
        /// <summary>A number written invariantly (e.g. "1234.5") as the session's locale writes it ("1.234,5" in German); other text as it is.</summary>
        public static string LocalizeSessionLocaleNumber(string value, WARepository repo)
        {
            decimal number;
            if (!decimal.TryParse(value, NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out number))
            {
                return value;
            }
            return number.ToString(repo.SessionAdapter.GetSessionLocale().Locale);
        }
    }
}
