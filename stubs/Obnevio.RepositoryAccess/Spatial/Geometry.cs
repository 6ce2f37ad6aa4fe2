// Stand-in for the repository client SDK: a geometry value of an entry's geography data.
namespace Obnevio.RepositoryAccess.Spatial
{
    public abstract partial class Geometry
    {
    }
}
