using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Amazon.DynamoDBv2.Model;
using Obnevio.WebAccess.WebStorage;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// This class works with WebStorage classes to lock a key in state storage. This allows locking to occur amongst multiple WebAccess servers
    /// within the same pool.
    /// </summary>
    class DistributedLock : LockBase
    {
        /// <summary>
        /// This class tracks which managed thread owns which lock. This helps determine "oh I already own this lock, just let me continue on"
        /// </summary>
        static ConcurrentDictionary<string, int> s_threadLockOwners = new ConcurrentDictionary<string, int>();

        /// <summary>
        /// Constructs a DistributedLock with <paramref name="webStorage"/> and <paramref name="lockKey"/>.
        /// </summary>
        /// <param name="webStorage">A storage state object that will store the lock state information.</param>
        /// <param name="lockKey">The name of the lock to obtain.</param>
        public DistributedLock(IStateServer webStorage, string lockKey)
        {
            m_webStorage = webStorage;
            m_lockKey = lockKey;

            // Re-entry check: if this thread already holds the key, the constructor returns with
            // m_ownsLock false, so this instance's ReleaseLock does nothing and only the outer
            // holder frees the lock.
            if (s_threadLockOwners.TryGetValue(m_lockKey, out int threadId) && threadId == Thread.CurrentThread.ManagedThreadId)
            {
                //I already own this lock, I shouldn't try to do it again (do nothing)
                return;
            }

            try
            {
                int retries = 0; //some basic retry capability, just in case the dynamo condition fails
                var lockSet = webStorage.GetSet("DistributedLocks", WebStorageTech.Dynamo, WebStorageType.Global);
                while (true)
                {
                    try
                    {
                        // Add returns true only for the caller that inserted the key; false or a
                        // failed Dynamo condition means another server or thread holds it, so we
                        // wait and retry.
                        if (lockSet.Add(m_lockKey))
                        {
                            s_threadLockOwners[m_lockKey] = Thread.CurrentThread.ManagedThreadId; //tell the lock system, this thread owns this lock
                            m_ownsLock = true; //the instance method will note it owns this (so it can call release later)
                            break;
                        }
                    }
                    catch (ConditionalCheckFailedException) { }
                    //distribute sleep times, this will help prevent a resorce stampede for obtaining the lock (effectively same as a spin lock)
                    var sleepTime = 0;
                    // Backoff: 50 ms for the first 10 tries, 100 ms up to try 100, then 200 ms.
                    // There is no limit, so this blocks until the key is freed.
                    if (retries < 10)
                        sleepTime = 50;
                    else if (retries < 100)
                        sleepTime = 100;
                    else
                        sleepTime = 200;
                    Thread.Sleep(sleepTime);
                    retries++;
                }
            }
            catch (Exception ex)
            {
                // Storage errors other than the condition failure end the wait; they are logged
                // and rethrown, so no instance is created.
                Logger.LogCriticalException(ex);
                throw;
            }
        }

        /// <summary>
        /// Releases the lock, <see cref="LockBase.ReleaseLock"/>.
        /// </summary>
        public override void ReleaseLock()
        {
            if (!m_ownsLock)
                return;

            if (string.IsNullOrEmpty(m_lockKey))
                throw new Exception("Invalid distributed lock state");

            try
            {
                bool result = m_webStorage.GetSet("DistributedLocks", WebStorageTech.Dynamo, WebStorageType.Global).Remove(m_lockKey);
                //we never should get past ths point, because the constructor blocks until it owns the lock.
                if(!result) 
                    throw new Exception("Error removing distributed lock");
                // The owner entry is removed only after the shared key is gone, so another thread
                // on this server cannot skip the wait while the key is still held.
                ((ICollection<KeyValuePair<string, int>>)s_threadLockOwners).Remove(new KeyValuePair<string, int>(m_lockKey, Thread.CurrentThread.ManagedThreadId));
                // Clearing the key makes a second release fail the empty-key check if m_ownsLock
                // were still set.
                m_lockKey = ""; //sets this object to an invalid state
                m_ownsLock = false;
            }
            catch(Exception ex)
            {
                Logger.LogCriticalException(ex);
                throw;
            }
        }
    }
}
