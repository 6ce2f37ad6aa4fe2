// Stand-in for the storage center library: caches kept in this process.
namespace Obnevio.StorageCenter
{
    public class LocalStorageFactory : IScopedCacheFactory
    {
    }
}
