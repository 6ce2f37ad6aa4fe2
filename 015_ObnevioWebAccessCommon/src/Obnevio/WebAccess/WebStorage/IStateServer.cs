using System.Collections.Generic;

namespace Obnevio.WebAccess.WebStorage
{
    /// <summary>
    /// One session's (or the global) web storage: named cells, dictionaries, sets, persisted
    /// objects and the long-poll message queue.
    /// </summary>
    public interface IStateServer
    {
        /// <summary>The id of the session whose values this state server keeps.</summary>
        string SessionID { get; }
        IStorageCell<DataType> GetStorage<DataType>(string cellName);
        void SetStorage<DataType>(string cellName, DataType data);
        IDictionary<string, DataType> GetDictionary<DataType>(string dictName, bool enforceConsistentRead = true);
        ISet<string> GetSet(string setName);
        IPersistedObject<DataType> GetPersistedObject<DataType>(string keyName);
        void AddPersistedObject<DataType>(string keyName, DataType value);
        Obnevio.WebAccess.Common.IWebStorageQueue<Web.Util.LongPollMessage> GetLongPollMessageQueue();
        object SerializeMessageQueue(Obnevio.WebAccess.Common.IWebStorageQueue<Web.Util.LongPollMessage> queue);
        void SetSerializedMessageQueue(object serializedQueue);
    }
}
