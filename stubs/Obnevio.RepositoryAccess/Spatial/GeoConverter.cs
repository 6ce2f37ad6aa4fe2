// Stand-in for the repository client SDK: reads and writes point geometries as well-known binary (WKB/EWKB) and text (WKT).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Obnevio.RepositoryAccess.Spatial
{
    public static partial class GeoConverter
    {
        /// <summary>Reads the geometry that starts at index and moves index past it. Points only (2D, Z, M, ZM; EWKB flags or ISO type numbers).</summary>
        public static Geometry DecodeWkb(byte[] wkb, ref int index)
        {
            bool little = wkb[index++] == 1;
            uint type = ReadUInt32(wkb, ref index, little);
            if ((type & 0x20000000) != 0)
                ReadUInt32(wkb, ref index, little); // SRID
            bool z = (type & 0x80000000) != 0 || (type & 0x0FFFFFFF) / 1000 % 2 == 1;
            bool m = (type & 0x40000000) != 0 || (type & 0x0FFFFFFF) / 1000 >= 2;
            if ((type & 0x0FFFFFFF) % 1000 != 1)
                throw new NotSupportedException("Geometry type " + type + " is not a point.");
            GeoPoint p = new GeoPoint { X = ReadDouble(wkb, ref index, little), Y = ReadDouble(wkb, ref index, little) };
            if (z) p.Z = ReadDouble(wkb, ref index, little);
            if (m) p.M = ReadDouble(wkb, ref index, little);
            if (z && m) return new PointZM(p);
            if (z) return new PointZ(p);
            if (m) return new PointM(p);
            return new Point2D { P = p };
        }

        /// <summary>Writes a point given as well-known text ("POINT [Z|M|ZM] (x y ...)") as little-endian EWKB carrying the spatial reference id.</summary>
        public static byte[] WktToEwkb(string wkt, int srid)
        {
            string text = wkt.Trim();
            int open = text.IndexOf('('), close = text.LastIndexOf(')');
            string[] head = open < 0 ? new string[0] : text.Substring(0, open).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (close < open || head.Length < 1 || head.Length > 2 || !head[0].Equals("POINT", StringComparison.OrdinalIgnoreCase))
                throw new FormatException("Not a point in well-known text: " + wkt);
            string tag = head.Length > 1 ? head[1].ToUpperInvariant() : "";
            var values = new List<double>();
            foreach (string n in text.Substring(open + 1, close - open - 1).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                values.Add(double.Parse(n, NumberStyles.Float, CultureInfo.InvariantCulture));
            if (tag.Length == 0 && values.Count > 2) tag = values.Count == 3 ? "Z" : "ZM";
            if (tag != "" && tag != "Z" && tag != "M" && tag != "ZM" || values.Count != 2 + tag.Length)
                throw new FormatException("Not a point in well-known text: " + wkt);
            uint type = 1 | 0x20000000u | (tag.Contains("Z") ? 0x80000000u : 0) | (tag.Contains("M") ? 0x40000000u : 0);
            using (var ms = new MemoryStream())
            using (var w = new BinaryWriter(ms))
            {
                w.Write((byte)1);
                w.Write(type);
                w.Write(srid);
                foreach (double v in values) w.Write(v);
                w.Flush();
                return ms.ToArray();
            }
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
