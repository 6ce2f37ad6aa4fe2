// Stand-in for the storage center library: a factory of read-only caches.
namespace Obnevio.StorageCenter
{
    public interface IReadonlyCacheFactory
    {
        StorageTech Tech { get; }
    }
}
