/*
 * Keeps all state server data in process memory, in concurrent dictionaries owned by each
 * InProcessStateServer instance, with names compared case-insensitively under the current culture.
 * Storage cells and persisted objects both read and write m_Data, so a cell and a persisted object
 * with the same name share one entry. Dictionaries and sets are created on first request, and the
 * same instance is returned afterwards. The long poll queue is held under one fixed name.
 * SerializeMessageQueue hands out the queue object itself, and SetSerializedMessageQueue stores
 * such an object back.
 */
using Obnevio.WebAccess.Common.Util;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Web;

namespace Obnevio.WebAccess.WebStorage
{
    /// <summary>
    /// State server implementation for in process storage (ConcurrentDictionaries).
    /// This implementation is sessionless. Although objects are associated per-session and keyed using the session id, since everything is stored 
    /// in memory entire Web Access instance is shared between all sessions since there is no persistence across processes (or even across App Domains).
    /// </summary>
    internal class InProcessStateServer : IStateServer
    {
        /// <summary>
        /// Passed to each SessionPersistedObject; the in-memory collections themselves are not
        /// keyed by it.
        /// </summary>
        private string SessionID;

        internal InProcessStateServer(string SessionID)
        {
            this.SessionID = SessionID;
        }

        string IStateServer.SessionID
        {
            get { return SessionID; }
        }

        /// <summary>
        /// Because of CurrentCultureIgnoreCase, "Cart" and "cart" name the same cell, persisted
        /// object, dictionary, set or queue.
        /// </summary>
        protected ConcurrentDictionary<string, object> m_Data = new ConcurrentDictionary<string, object>(StringComparer.CurrentCultureIgnoreCase);
        protected ConcurrentDictionary<string, object> m_dictionaries = new ConcurrentDictionary<string, object>(StringComparer.CurrentCultureIgnoreCase);
        protected ConcurrentDictionary<string, ISet<string>> m_sets = new ConcurrentDictionary<string, ISet<string>>(StringComparer.CurrentCultureIgnoreCase);

        protected ConcurrentDictionary<string, Web.Util.LongPollMessageQueue> m_queues = new ConcurrentDictionary<string, Web.Util.LongPollMessageQueue>(StringComparer.CurrentCultureIgnoreCase);

        /// <summary>
        /// Returns a cell holding a copy of the current value, or an empty cell when nothing was
        /// written. The cast throws InvalidCastException if the stored value is not a DataType.
        /// </summary>
        public IStorageCell<DataType> GetStorage<DataType>(string cellName)
        {
            if (m_Data.ContainsKey(cellName))
            {
                return new InProcessStorageCell<DataType>(cellName, (DataType)m_Data[cellName], this);
            }
            else
            {
                return new InProcessStorageCell<DataType>(cellName, this);
            }
        }

        /// <summary>
        /// Adds or overwrites the entry; InProcessStorageCell.Write calls this.
        /// </summary>
        public void SetStorage<DataType>(string cellName, DataType data)
        {
            m_Data[cellName] = data;
        }

        /// <summary>
        /// The first caller for a name fixes the value type, so a later call with another DataType
        /// fails the cast with InvalidCastException. enforceConsistentRead has no effect in memory.
        /// </summary>
        public IDictionary<string, DataType> GetDictionary<DataType>(string dictName, bool enforceConsistentRead = true)
        {
            return (ConcurrentDictionary<string, DataType>)m_dictionaries.GetOrAdd(dictName, delegate(string s)
                {
                    return new ConcurrentDictionary<string, DataType>(StringComparer.CurrentCultureIgnoreCase);
                });
        }

        /// <summary>
        /// GetOrAdd may run the factory more than once under contention, but only one set is
        /// stored, and every caller gets that set.
        /// </summary>
        public ISet<string> GetSet(string setName)
        {
            return m_sets.GetOrAdd(setName, delegate(string n) { return new ConcurrentSet<string>(); });
        }

        /// <summary>
        /// The factory is handed to WebStorageModule together with the current HttpContext; the
        /// object it creates reads and writes m_Data under keyName.
        /// </summary>
        public IPersistedObject<DataType> GetPersistedObject<DataType>(string keyName)
        {
            return Common.WebStorageModule.GetOrAddPersistedObject(HttpContext.Current, keyName, delegate(string unused) { return new SessionPersistedObject<DataType>(m_Data, SessionID, keyName); });
        }

        public void AddPersistedObject<DataType>(string keyName, DataType value)
        {
            Common.WebStorageModule.AddPersistedObject(HttpContext.Current, keyName, new SessionPersistedObject<DataType>(m_Data, SessionID, keyName, value));
        }

        /// <summary>
        /// Each call wraps the same stored LongPollMessageQueue in a new InProcMessageQueue.
        /// </summary>
        public Common.IWebStorageQueue<Web.Util.LongPollMessage> GetLongPollMessageQueue()
        {
            return new Common.InProcMessageQueue<Web.Util.LongPollMessage>(m_queues.GetOrAdd("LongPollMessageQueue", delegate(string name) { return new Web.Util.LongPollMessageQueue();}));
        }

        public object SerializeMessageQueue(Obnevio.WebAccess.Common.IWebStorageQueue<Web.Util.LongPollMessage> queue)
        {
            // Returns the wrapped queue object itself; the cast fails for a queue that
            // GetLongPollMessageQueue did not create.
            return ((Common.InProcMessageQueue<Web.Util.LongPollMessage>)queue).longPoll;
        }

        public void SetSerializedMessageQueue(object serializedQueue)
        {
            var msgQueue = (Web.Util.LongPollMessageQueue)serializedQueue;
            // Replaces the stored queue, so GetLongPollMessageQueue wraps this object from then
            // on.
            m_queues["LongPollMessageQueue"] = msgQueue;
        }
    }

    /// <summary>
    /// One per session IPersistedObject implementation for inprocstorage and xml
    /// </summary>
    internal class SessionPersistedObject<DataType> : IPersistedObject<DataType>, IPersistable
    {
        //Set in constructor-- session and key can't change, value can 
        public SessionPersistedObject(ConcurrentDictionary<string, object> Data, string SessionID, string key)
        {
            // Value is not touched, so any existing entry in Data under key stays as it is.
            this.SessionID = SessionID;
            this.key = key;
            this.Data = Data;
        }

        public SessionPersistedObject(ConcurrentDictionary<string, object> Data, string SessionID, string key, DataType value)
        {
            // Goes through the Value setter, so value is written into Data at once.
            this.SessionID = SessionID;
            this.key = key;
            this.Data = Data;
            this.Value = value;
        }


      public string SessionID
        { 
            get;
            internal set;
        }
        /// <summary>
        /// Name of this object's entry in the shared m_Data.
        /// </summary>
        private string key;
        
        private ConcurrentDictionary<string, object> Data;


        public DataType Value
        {
            get
            {
                //This lock is necessary to prevent a memcached deadlock
                using (new Web.Util.LockWrapper(this))
                {
                
                    DataType result;
                    // An absent key yields default(DataType) rather than an exception.
                    if (Common.Util.CollectionUtil.TryGetValue(Data, key, out result))
                    {
                        return result;
                    }
                    else
                    {
                        return default(DataType);
                    }
                }
            }
            set
            {
                //This lock is necessary to prevent a memcached deadlock
                using (new Web.Util.LockWrapper(this))
                {
                    // Writes straight into the server's shared dictionary, so the value is visible
                    // at once to every persisted object and cell that uses the same key.
                    Data[key] = value;
                }
            }
        }

        /// <summary>
        /// No need to load anything for inproc or xml
        /// </summary>
        public void Load()
        {
            
        }
        
        /// <summary>
        /// No-op for inproc and xml
        /// </summary>
        public void Persist()
        {
            
        }
    }
}
