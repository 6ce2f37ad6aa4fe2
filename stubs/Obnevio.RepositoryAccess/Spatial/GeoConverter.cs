// Stand-in for the repository client SDK: reads geometries from well-known binary (WKB/EWKB).
using System;

namespace Obnevio.RepositoryAccess.Spatial
{
    public static partial class GeoConverter
    {
        /// <summary>Reads the geometry that starts at index and moves index past it. Two-dimensional points only.</summary>
        public static Geometry DecodeWkb(byte[] wkb, ref int index)
        {
            bool little = wkb[index++] == 1;
            uint type = ReadUInt32(wkb, ref index, little);
            if ((type & 0x20000000) != 0)
                ReadUInt32(wkb, ref index, little); // SRID
            if ((type & 0xC0000000) != 0 || (type & 0x0FFFFFFF) != 1)
                throw new NotSupportedException("Geometry type " + type + " is not a two-dimensional point.");
            GeoPoint p = new GeoPoint { X = ReadDouble(wkb, ref index, little), Y = ReadDouble(wkb, ref index, little) };
            return new Point2D { P = p };
        }

        private static uint ReadUInt32(byte[] b, ref int index, bool little)
        {
            byte[] v = new byte[4];
            Array.Copy(b, index, v, 0, 4);
            index += 4;
            if (little != BitConverter.IsLittleEndian) Array.Reverse(v);
            return BitConverter.ToUInt32(v, 0);
        }

        private static double ReadDouble(byte[] b, ref int index, bool little)
        {
            byte[] v = new byte[8];
            Array.Copy(b, index, v, 0, 8);
            index += 8;
            if (little != BitConverter.IsLittleEndian) Array.Reverse(v);
            return BitConverter.ToDouble(v, 0);
        }
    }
}
