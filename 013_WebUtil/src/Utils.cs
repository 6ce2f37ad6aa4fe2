using System;

namespace Web.Util
{
    /// <summary>
    /// Small formatting helpers shared by the web app and its string tables.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Scales by powers of 1024 up to TB and rounds to numOfFractionalDigits, for example 1536
        /// gives "1.5 KB". Negative input gives an empty string.
        /// </summary>
        public static string ConvertBytesToString(double bytes, int numOfFractionalDigits = 2)
        {
            if (bytes < 0)
                return "";
            string[] units = { "b", "KB", "MB", "GB", "TB" };
            int unit = 0;
            while (bytes >= 1024 && unit < units.Length - 1)
            {
                bytes /= 1024;
                unit++;
            }
            return Math.Round(bytes, numOfFractionalDigits).ToString() + " " + units[unit];
        }
    }
}
