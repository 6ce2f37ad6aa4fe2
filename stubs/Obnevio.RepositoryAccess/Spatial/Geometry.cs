// Stand-in for the repository client SDK: a geometry value of an entry's geography data; ToString gives its well-known text (WKT).
using System.Collections.Generic;
using System.Globalization;

namespace Obnevio.RepositoryAccess.Spatial
{
    public abstract partial class Geometry
    {
        /// <summary>A point's well-known text with the given tag ("", "Z", "M", "ZM") and further coordinates.</summary>
        protected static string PointWkt(string tag, GeoPoint p, params double?[] coordinates)
        {
            var parts = new List<string> { Num(p.X), Num(p.Y) };
            foreach (double? c in coordinates) parts.Add(Num(c ?? 0));
            return "POINT " + (tag.Length > 0 ? tag + " " : "") + "(" + string.Join(" ", parts) + ")";
        }

        private static string Num(double v) { return v.ToString("R", CultureInfo.InvariantCulture); }
    }
}
