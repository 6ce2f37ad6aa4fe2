// Stand-in for the repository client SDK: the coordinates of a point (X longitude, Y latitude, optional elevation Z and measure M).
namespace Obnevio.RepositoryAccess.Spatial
{
    public partial class GeoPoint
    {
        public GeoPoint() { }

        public GeoPoint(double x, double y, double? z, double? m)
        {
            X = x; Y = y; Z = z; M = m;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double? Z { get; set; }
        public double? M { get; set; }
    }
}
