// Stand-in for the repository client SDK: a point geometry with elevation and a measure.
namespace Obnevio.RepositoryAccess.Spatial
{
    public partial class PointZM : Geometry
    {
        public PointZM(GeoPoint p) { P = p; }

        public GeoPoint P { get; set; }

        public override string ToString() { return PointWkt("ZM", P, P.Z, P.M); }
    }
}
