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

        /// <summary>
        /// A bitmap file made of a bitmap kept without its file header (a BITMAPINFOHEADER, its
        /// palette, then the pixels): the 14-byte file header in front.
        /// </summary>
        public static System.IO.Stream MakeBitmapStream(byte[] dib)
        {
            int headerSize = System.BitConverter.ToInt32(dib, 0);
            int bitCount = System.BitConverter.ToInt16(dib, 14);
            int colorsUsed = headerSize >= 36 ? System.BitConverter.ToInt32(dib, 32) : 0;
            int palette = bitCount < 16 ? 4 * (colorsUsed > 0 ? colorsUsed : 1 << bitCount) : 0;
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            byte[] header = GetBitmapHeader();
            System.BitConverter.GetBytes(header.Length + dib.Length).CopyTo(header, 2);
            System.BitConverter.GetBytes(header.Length + headerSize + palette).CopyTo(header, 10);
            stream.Write(header, 0, header.Length);
            stream.Write(dib, 0, dib.Length);
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            return stream;
        }

        /// <summary>A bitmap file header ("BM"; size and pixel offset 0, to be filled in or left to the reader).</summary>
        public static byte[] GetBitmapHeader()
        {
            return new byte[] { (byte)'B', (byte)'M', 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 };
        }
    }
}
