namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Writes a field's values in the field's own display format (a .NET format string).
    /// </summary>
    public class CustomFieldFormatter
    {
        private readonly string m_format;

        public CustomFieldFormatter(string format)
        {
            m_format = format;
        }

        public string FormatValue(object value)
        {
            System.IFormattable formattable = value as System.IFormattable;
            return formattable != null ? formattable.ToString(m_format, System.Globalization.CultureInfo.CurrentCulture) : (value == null ? "" : value.ToString());
        }
    }
}
