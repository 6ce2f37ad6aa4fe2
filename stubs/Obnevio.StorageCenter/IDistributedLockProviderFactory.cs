// Stand-in for the storage center library: a factory of distributed lock providers.
namespace Obnevio.StorageCenter
{
    public interface IDistributedLockProviderFactory
    {
        StorageTech Tech { get; }
    }
}
