using System;
using System.Collections.Concurrent;
using System.Threading;
using Obnevio.WebAccess.WebStorage;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// Locks a key for the span of a using block: among all web servers (through web storage)
    /// when the mode asks for it and session state is shared by several servers, else within
    /// this process.
    /// </summary>
    public sealed class DistributedLockWrapper : IDisposable
    {
        public enum LockMode
        {
            Local,
            Distributed,
        }

        private static readonly ConcurrentDictionary<string, object> s_localLocks = new ConcurrentDictionary<string, object>();

        private readonly LockBase m_distributed;
        private readonly object m_local;
        private bool m_localTaken;

        public DistributedLockWrapper(IStateServer webStorage, string lockKey, LockMode mode = LockMode.Local)
        {
            if (mode == LockMode.Distributed && WebStorageUtil.PersistentStorageMode())
            {
                m_distributed = new DistributedLock(webStorage, lockKey);
            }
            else
            {
                m_local = s_localLocks.GetOrAdd(lockKey, unused => new object());
                Monitor.Enter(m_local, ref m_localTaken);
            }
        }

        public void Dispose()
        {
            if (m_distributed != null)
            {
                m_distributed.ReleaseLock();
            }
            else if (m_localTaken)
            {
                m_localTaken = false;
                Monitor.Exit(m_local);
            }
        }
    }
}
