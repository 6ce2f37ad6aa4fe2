using System;
using System.Globalization;

namespace Obnevio.WebAccess.Common
{
    public partial class MetadataUtility
    {
        /// <summary>A number as the browser writes it, with its decimal and thousands separators (e.g. "1.234,5" with ',' and '.').</summary>
        public static decimal ParseDecimal(string value, string decimalSeparator, string thousandsSeparator)
        {
            string text = value.Trim();
            if (!string.IsNullOrEmpty(thousandsSeparator))
            {
                text = text.Replace(thousandsSeparator, "");
            }
            if (!string.IsNullOrEmpty(decimalSeparator) && decimalSeparator != ".")
            {
                text = text.Replace(decimalSeparator, ".");
            }
            return decimal.Parse(text, NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
        }
    }
}
