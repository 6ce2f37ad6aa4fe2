using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>The EXIF tags of an image file, for the place a photo was taken (GPS latitude and longitude).</summary>
    public class ExifTagCollection
    {
        private const int GpsLatitudeRef = 0x0001, GpsLatitude = 0x0002, GpsLongitudeRef = 0x0003, GpsLongitude = 0x0004;
        private readonly PropertyItem[] m_items;

        public ExifTagCollection(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                m_items = Read(stream);
            }
        }

        public ExifTagCollection(Stream stream)
        {
            m_items = Read(stream);
        }

        private static PropertyItem[] Read(Stream stream)
        {
            using (Image image = Image.FromStream(stream, false, false))
            {
                return image.PropertyItems;
            }
        }

        public bool HasGPSLocation()
        {
            return Item(GpsLatitude) != null && Item(GpsLongitude) != null;
        }

        /// <summary>Degrees north (negative south).</summary>
        public double GetGPSLatitude()
        {
            return Degrees(GpsLatitude, GpsLatitudeRef, "S");
        }

        /// <summary>Degrees east (negative west).</summary>
        public double GetGPSLongitude()
        {
            return Degrees(GpsLongitude, GpsLongitudeRef, "W");
        }

        private PropertyItem Item(int id)
        {
            return m_items.FirstOrDefault(p => p.Id == id);
        }

        /// <summary>Three unsigned rationals (degrees, minutes, seconds), negative for the reference's south or west.</summary>
        private double Degrees(int id, int refId, string negativeRef)
        {
            PropertyItem item = Item(id);
            if (item == null || item.Value == null || item.Value.Length < 24)
                throw new InvalidOperationException("The image has no GPS location.");
            double value = 0;
            for (int i = 0; i < 3; i++)
            {
                uint numerator = BitConverter.ToUInt32(item.Value, i * 8);
                uint denominator = BitConverter.ToUInt32(item.Value, i * 8 + 4);
                if (denominator != 0)
                    value += (double)numerator / denominator / Math.Pow(60, i);
            }
            PropertyItem reference = Item(refId);
            if (reference != null && reference.Value != null && reference.Value.Length > 0 && ((char)reference.Value[0]).ToString() == negativeRef)
                value = -value;
            return value;
        }
    }
}
