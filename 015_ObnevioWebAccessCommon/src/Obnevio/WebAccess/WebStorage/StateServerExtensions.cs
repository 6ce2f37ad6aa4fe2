using System.Collections.Generic;

namespace Obnevio.WebAccess.WebStorage
{
    /// <summary>
    /// The storage calls that also name the storage technology and scope. A state server keeps
    /// its values by name in its own store, so the technology and scope do not change where a
    /// value is found.
    /// </summary>
    public static class StateServerExtensions
    {
        public static IStorageCell<DataType> GetStorage<DataType>(this IStateServer server, string cellName, WebStorageTech tech, WebStorageType type)
        {
            return server.GetStorage<DataType>(cellName);
        }

        public static IDictionary<string, DataType> GetDictionary<DataType>(this IStateServer server, string dictName, bool enforceConsistentRead, WebStorageTech tech, WebStorageType type)
        {
            return server.GetDictionary<DataType>(dictName, enforceConsistentRead);
        }

        public static ISet<string> GetSet(this IStateServer server, string setName, WebStorageTech tech, WebStorageType type)
        {
            return server.GetSet(setName);
        }

        public static IPersistedObject<DataType> GetPersistedObject<DataType>(this IStateServer server, string keyName, WebStorageTech tech, WebStorageType type)
        {
            return server.GetPersistedObject<DataType>(keyName);
        }

        public static void AddPersistedObject<DataType>(this IStateServer server, string keyName, DataType value, WebStorageTech tech, WebStorageType type)
        {
            server.AddPersistedObject<DataType>(keyName, value);
        }
    }
}
