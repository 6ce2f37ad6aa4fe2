// Stand-in for the repository client SDK: formats of a page's word location data.
namespace Obnevio.RepositoryAccess
{
    public enum LocationDataFormat
    {
        Txt = 0,
    }
}
