// Stand-in for the storage center library: a factory of persistent stores.
namespace Obnevio.StorageCenter
{
    public interface IPersistentStorageFactory
    {
        StorageTech Tech { get; }
    }
}
