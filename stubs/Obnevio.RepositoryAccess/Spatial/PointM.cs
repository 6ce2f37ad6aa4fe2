// Stand-in for the repository client SDK: a point geometry with a measure.
namespace Obnevio.RepositoryAccess.Spatial
{
    public partial class PointM : Geometry
    {
        public PointM(GeoPoint p) { P = p; }

        public GeoPoint P { get; set; }

        public override string ToString() { return PointWkt("M", P, P.M); }
    }
}
