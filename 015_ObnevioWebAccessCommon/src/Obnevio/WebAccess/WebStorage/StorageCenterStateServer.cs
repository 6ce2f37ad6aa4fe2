using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Obnevio.WebAccess.WebStorage
{
    /// <summary>
    /// The state server of one session on the storage center. The values of each session live
    /// in this process, one store per session id, for as long as the application runs.
    /// </summary>
    internal class StorageCenterStateServer : IStateServer
    {
        private static readonly ConcurrentDictionary<string, InProcessStateServer> s_sessions =
            new ConcurrentDictionary<string, InProcessStateServer>(StringComparer.Ordinal);

        private readonly Obnevio.StorageCenter.StorageCenter m_center;
        private readonly StorageOptions m_options;
        private readonly InProcessStateServer m_store;

        public StorageCenterStateServer(Obnevio.StorageCenter.StorageCenter center, StorageOptions options)
        {
            m_center = center;
            m_options = options;
            m_store = s_sessions.GetOrAdd(options.SessionID, id => new InProcessStateServer(id));
        }

        public string SessionID
        {
            get { return m_options.SessionID; }
        }

        public IStorageCell<DataType> GetStorage<DataType>(string cellName)
        {
            return m_store.GetStorage<DataType>(cellName);
        }

        public void SetStorage<DataType>(string cellName, DataType data)
        {
            m_store.SetStorage(cellName, data);
        }

        public IDictionary<string, DataType> GetDictionary<DataType>(string dictName, bool enforceConsistentRead = true)
        {
            return m_store.GetDictionary<DataType>(dictName, enforceConsistentRead);
        }

        public ISet<string> GetSet(string setName)
        {
            return m_store.GetSet(setName);
        }

        public IPersistedObject<DataType> GetPersistedObject<DataType>(string keyName)
        {
            return m_store.GetPersistedObject<DataType>(keyName);
        }

        public void AddPersistedObject<DataType>(string keyName, DataType value)
        {
            m_store.AddPersistedObject(keyName, value);
        }

        public Obnevio.WebAccess.Common.IWebStorageQueue<Web.Util.LongPollMessage> GetLongPollMessageQueue()
        {
            return m_store.GetLongPollMessageQueue();
        }

        public object SerializeMessageQueue(Obnevio.WebAccess.Common.IWebStorageQueue<Web.Util.LongPollMessage> queue)
        {
            return m_store.SerializeMessageQueue(queue);
        }

        public void SetSerializedMessageQueue(object serializedQueue)
        {
            m_store.SetSerializedMessageQueue(serializedQueue);
        }

        /// <summary>Drops the values of a session that has ended.</summary>
        internal static void RemoveSession(string sessionId)
        {
            InProcessStateServer unused;
            s_sessions.TryRemove(sessionId, out unused);
        }
    }
}
