using Obnevio.WebAccess.Common;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Web;

namespace Obnevio.WebAccess.WebStorage
{
    /// <summary>
    /// A state server that is backed by a SQL server based data store.
	/// </summary>
    internal class SqlStateServer : IStateServer
    {
        /// <summary>
        /// The internal session id for the SQL storage connection.
        /// </summary>
        private string m_SessionID;

        /// <summary>
        /// initializes a new instance of the SqlStateServer class with a specified session identifier.
        /// </summary>
        /// <param name="sessionID">The session identifier.</param>
		public SqlStateServer(string sessionID)
        {
            m_SessionID = sessionID;
        }

		/// <summary>
		/// Gets the storage data associated with the storage cell of a specified name.
		/// </summary>
		/// <typeparam name="DataType">The type of data the storage cell contains.</typeparam>
		/// <param name="cellName">The name of the storage cell to get the data for.</param>
		/// <returns>An object containing the data. </returns>
        public IStorageCell<DataType> GetStorage<DataType>(string cellName)
        {
            return new SqlStorageCell<DataType>(m_SessionID, cellName);
        }

		/// <summary>
		/// Sets the data associated with a storage cell of a specified name.
		/// </summary>
		/// <typeparam name="DataType">The type of data the storage cell contains.</typeparam>
		/// <param name="cellName">The name of the storage cell to set the data for.</param>
		/// <param name="data">The new value for the storage cell's data.</param>
        public void SetStorage<DataType>(string cellName, DataType data)
        {
            SqlStorageCell<DataType> cell = new SqlStorageCell<DataType>(m_SessionID, cellName);
            cell.Write(data);
        }

		/// <summary>
		/// Returns a generic <see cref="IDictionary{String,DataType}"/> instance associated with the specified dictionary name.
		/// </summary>
		/// <typeparam name="DataType">The type of object for the dictionary value type.</typeparam>
		/// <param name="dictName">The key into the dictionary to return the value for.</param>
		/// <param name="enforceConsistentRead">A boolean value indicating whether or not the Sql Server should enforce a consistent read when querying the dictionary.</param>
		/// <returns>The value associated with the specified dictionary name.</returns>
		public IDictionary<string, DataType> GetDictionary<DataType>(string dictName, bool enforceConsistentRead = true)
        {
            // enforceConsistentRead is not passed to the SQL dictionary.
            return new SqlStorageDictionary<DataType>(m_SessionID, dictName);
        }

		/// <summary>
		/// Returns a generic <see cref="ISet{String}"/> instance associated with the specified dictionary key.
		/// </summary>
		/// <param name="setName">The name of the set to return.</param>
		/// <returns>An <see cref="ISet{String}"/> for the specified set name.</returns>
        public ISet<string> GetSet(string setName)
        {
            return new SqlStorageSet(m_SessionID, setName);
        }

        /// <summary>
        /// Returns the IPersistedObject from the cache if it exists, otherwise creates it and stores it in the web request's Items array.
        /// </summary>
        public IPersistedObject<DataType> GetPersistedObject<DataType>(string keyName)
        {
            return Common.WebStorageModule.GetOrAddPersistedObject(HttpContext.Current, keyName, delegate(string unused) { return new SqlPersistedObject<DataType>(this.m_SessionID, keyName); });
        }

        public void AddPersistedObject<DataType>(string keyName, DataType value)
        {
            Common.WebStorageModule.AddPersistedObject(HttpContext.Current, keyName, new SqlPersistedObject<DataType>(m_SessionID, keyName, value));
        }

        /// <summary>
        /// Returns the temporary Long Poll message queue for use between the get and post messages
        /// </summary>
        public Common.IWebStorageQueue<Web.Util.LongPollMessage> GetLongPollMessageQueue()
        {
            // When a queue session was stored, messages go to that session's dictionary, so the
            // queue can follow a session id set by SetSerializedMessageQueue; otherwise the
            // current session is used.
            string queueSession = GetStorage<string>("LongPollQueueSession").Read();
            if (queueSession == null)
            {
                queueSession = m_SessionID;
            }
            return new Common.SqlMessageQueue(new SqlStorageDictionary<Web.Util.LongPollMessage>(queueSession, "LongPollQueueDictionary"));
        }

        /// <summary>
        /// The queue argument is not used; the queue is identified only by its session id string,
        /// which SetSerializedMessageQueue stores back.
        /// </summary>
        public object SerializeMessageQueue(Obnevio.WebAccess.Common.IWebStorageQueue<Web.Util.LongPollMessage> queue)
        {
            string msgQueueSession = GetStorage<string>("LongPollQueueSession").Read();
            if (msgQueueSession == null)
            {
                msgQueueSession = m_SessionID;
            }

            return msgQueueSession;
        }

        public void SetSerializedMessageQueue(object serializedQueue)
        {
            string msgQueueSession = (string)serializedQueue;
            GetStorage<string>("LongPollQueueSession").Write(msgQueueSession);
        }
    }
}
