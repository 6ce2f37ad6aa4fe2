/*
 * Wraps one repository database with a lazily cached connection and server, a cached table of the
 * user's privileges, and a reconnect that only one thread runs at a time. A ReaderWriterLockSlim
 * orders privilege reads against reconnects and privilege refreshes, while an interlocked flag
 * picks the thread that reconnects.
 */
using System;
using System.Collections.Generic;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using System.Web.Security;
using Obnevio.WebAccess.Common.UserSettings;

using System.Web.SessionState;
using LFSO91Lib;
using System.Threading;
using Web.Util;

namespace Obnevio.WebAccess.Common
{
    public sealed partial class Repository
    {
        /// <summary>
        /// Holds 1 while a reconnect is running and 0 otherwise; it is only changed through
        /// Interlocked.Exchange.
        /// </summary>
        private int m_readWriteFlag = 0;
        private ReaderWriterLockSlim m_readWriteLock = new ReaderWriterLockSlim();
        private Dictionary<Privilege, bool> m_privilege = null;
        private LFServer m_server = null;
        private LFConnection m_conn = null;

        public Repository(LFDatabase db)
        {
            this.DB = db;
        }

        public LFDatabase DB { get; private set; }

        public String Name { get { return DB.Name; } }
        public LFConnection Conn
        {
            get
            {
                if (m_conn == null)
                {
                    m_conn = DB.CurrentConnection;
                }
                return m_conn;
            }
        }
        public LFServer Server
        {
            get
            {
                if (m_server == null)
                {
                    m_server = DB.Server;
                }
                return m_server;
            }
        }

        internal void ClearCache()
        {
            m_conn = null;
            m_server = null;
        }

        /// <summary>
        /// Reading Conn first may fetch the database's current connection when nothing is cached,
        /// so that connection is terminated too. Returns false only when no connection is found.
        /// </summary>
        internal bool TerminateConnection()
        {
            LFConnection oldConn = this.Conn;
            m_conn = null;
            if (oldConn != null)
            {
                oldConn.Terminate();
                return true;
            }
            return false;
        }

        /// <summary>
        /// The first caller sets the flag, runs reconnectFunc and refreshes privileges under the
        /// writer lock, and clears the flag even if either throws. Callers arriving meanwhile do
        /// not reconnect; they repeatedly take the reader lock, which blocks while the writer holds
        /// it, until the flag reads 0, and then return.
        /// </summary>
        public void TryReconnect(Action reconnectFunc)
        {
            if (Interlocked.Exchange(ref m_readWriteFlag, 1) == 0)
            {
                try
                {
                    using (Lock.GetWriterLock(m_readWriteLock))
                    {
                        reconnectFunc();
                        UpdatePrivileges();
                    }
               }
                finally
                {
                    Interlocked.Exchange(ref m_readWriteFlag, 0);
                }
            }
            else
            {
                while (true)
                {
                    using (Lock.GetReaderLock(m_readWriteLock))
                    {
                        if (m_readWriteFlag == 0)
                            break;
                    }
                }
            }
        }

        public Repository Clone()
        {
            var newDB = UtilClass.CloneDatabase(DB);
            return new Repository(newDB);
        }

        /// <summary>
        /// Double-checked: the table is built once under an upgradeable read lock upgraded to a
        /// writer, and a privilege missing from the table reads as false.
        /// </summary>
        public bool HasPrivilege(Privilege p)
        {
            if (m_privilege == null)
            {
                using (Lock.GetUpgradeableReaderLock(m_readWriteLock))
                {
                    if (m_privilege == null)
                    {
                        using (Lock.GetWriterLock(m_readWriteLock))
                        {
                            UpdatePrivileges();
                        }
                    }
                }
            }

            using (Lock.GetReaderLock(m_readWriteLock))
            {
                bool hasPrivilege = false;
                m_privilege.TryGetValue(p, out hasPrivilege);
                return hasPrivilege;
            }
        }

        /// <summary>
        /// Asks the connection once for each name of the Privilege enum; names sharing a value
        /// share one key, and the last one asked wins. Both callers hold the writer lock while this
        /// runs.
        /// </summary>
        private void UpdatePrivileges()
        {
            m_privilege = new Dictionary<Privilege, bool>();
            string[] privileges = Enum.GetNames(typeof(Privilege));
            foreach (string privilegeString in privileges)
            {
                Privilege privilegeEnum = (Privilege)Enum.Parse(typeof(Privilege), privilegeString);
                m_privilege[privilegeEnum] = Conn.get_HasPrivilege(privilegeEnum);
            }
        }
    }
}
