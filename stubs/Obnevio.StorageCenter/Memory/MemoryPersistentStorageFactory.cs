// Stand-in for the storage center library: persistent stores kept in this process's memory.
namespace Obnevio.StorageCenter.Memory
{
    public class MemoryPersistentStorageFactory : IPersistentStorageFactory
    {
        public StorageTech Tech { get { return StorageTech.Memory; } }
    }
}
