// Stand-in for the storage center library: the caches, persistent stores and lock providers of a storage center.
namespace Obnevio.StorageCenter
{
    public class StorageHub
    {
        private readonly StorageCenterParameter m_parameter;

        public StorageHub(StorageCenterParameter parameter)
        {
            m_parameter = parameter;
        }
    }
}
