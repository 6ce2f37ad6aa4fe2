// Stand-in for the storage center library: the factories a storage hub is built from.
using System.Collections.Generic;

namespace Obnevio.StorageCenter
{
    public class StorageCenterParameter
    {
        public List<IReadonlyCacheFactory> ReadonlyCacheFactoryList { get; set; }
        public List<IPersistentStorageFactory> PersistentStorageFactoryList { get; set; }
        public List<IDistributedLockProviderFactory> DistributedLockProviderFactoryList { get; set; }
        public IScopedCacheFactory ScopedCacheFactory { get; set; }
    }
}
