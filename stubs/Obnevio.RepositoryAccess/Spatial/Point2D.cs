// Stand-in for the repository client SDK: a two-dimensional point geometry.
namespace Obnevio.RepositoryAccess.Spatial
{
    public partial class Point2D : Geometry
    {
        public GeoPoint P { get; set; }
    }
}
