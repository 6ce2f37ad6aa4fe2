// Stand-in for the repository client SDK: a point geometry with elevation.
namespace Obnevio.RepositoryAccess.Spatial
{
    public partial class PointZ : Geometry
    {
        public PointZ(GeoPoint p) { P = p; }

        public GeoPoint P { get; set; }

        public override string ToString() { return PointWkt("Z", P, P.Z); }
    }
}
