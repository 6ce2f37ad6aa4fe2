using System.Collections.Generic;
using Obnevio.StorageCenter;

namespace Obnevio.WebAccess.WebStorage
{
    /// <summary>
    /// Which session a storage center state server serves and where it keeps persistent values.
    /// </summary>
    public class StorageOptions
    {
        public string SessionID { get; set; }
        public List<StorageTech> PersistentStorageTech { get; set; }
    }
}
