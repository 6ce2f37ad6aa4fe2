// Stand-in for the repository client SDK: the coordinates of a point (X longitude, Y latitude).
namespace Obnevio.RepositoryAccess.Spatial
{
    public partial class GeoPoint
    {
        public double X { get; set; }
        public double Y { get; set; }
    }
}
