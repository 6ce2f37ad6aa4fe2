// Stand-in for the repository client SDK: a two-dimensional point geometry.
namespace Obnevio.RepositoryAccess.Spatial
{
    public partial class Point2D : Geometry
    {
        public Point2D() { }

        public Point2D(GeoPoint p) { P = p; }

        public GeoPoint P { get; set; }

        public override string ToString() { return PointWkt("", P); }
    }
}
