// Stand-in for the storage center library: a factory of caches scoped to one process.
namespace Obnevio.StorageCenter
{
    public interface IScopedCacheFactory
    {
    }
}
