// Stand-in for the storage center library: the caches, persistent stores and lock providers of a storage center.
namespace Obnevio.StorageCenter
{
    public class StorageHub
    {
        public StorageHub(StorageCenterParameter parameter)
        {
            Parameter = parameter;
        }

        public StorageCenterParameter Parameter { get; private set; }
    }
}
