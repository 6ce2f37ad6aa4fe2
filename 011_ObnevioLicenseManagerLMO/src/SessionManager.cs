/*
 * Keeps a process-wide table of session tokens, keyed by their serialized form, and a background
 * thread that refreshes them every 15 minutes. Databases register tokens through AddSession and
 * RenewSession, and GetSessionToken looks them up by that serialized string. Entries hold only
 * weak references, so a token nobody else holds is dropped at the next pass, as is any token whose
 * refresh fails. Public calls first run EnsureIsRunning, which creates the table and starts the
 * thread; Stop ends the thread and discards the table, and a later call starts both afresh.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.Serialization.Json;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// A class to maintain the SessionTokens returned from login. Singleton Design Pattern.
    /// </summary>
    internal class SessionManager
    {
        /// <summary>
        /// Wait between refresh passes; the first pass runs 15 minutes after the thread starts, not
        /// at once.
        /// </summary>
        public static readonly TimeSpan RefreshInterval = new TimeSpan(0, 15, 0);
        public static readonly TimeSpan TimeoutPeriod = new TimeSpan(1, 0, 0);

        #region Instance Members

        /// <summary>
        /// Pairs the server needed to refresh a token with a weak reference to it, so the table
        /// itself never keeps a token alive.
        /// </summary>
        private class SessionTokenReference
        {
            public WeakReference Reference { get; }
            public Server Server { get; }
            public SessionTokenReference(Server server, SessionToken sessionToken)
            {
                this.Server = server;
                this.Reference = new WeakReference(sessionToken);
            }
        }

        /// <summary>
        /// Keyed by SessionToken.SerializedToken; null until EnsureIsRunning builds it and set back
        /// to null by Stop.
        /// </summary>
        Dictionary<string, SessionTokenReference> m_SessionTokenReferences;

        /// <summary>
        /// Guards the table; the refresh pass takes the writer side, so lookups wait while tokens
        /// are being refreshed.
        /// </summary>
        ReaderWriterLock m_Lock;
        object m_RunningLock;
        bool m_IsRunning;
        public static bool IsRunning
        {
            get
            {
                return Instance.m_IsRunning;
            }
        }
        Thread m_RefreshThread;
        /// <summary>
        /// Signalled by Stop so the sleeping refresh thread wakes at once instead of waiting out
        /// the interval.
        /// </summary>
        ManualResetEvent m_StopEvent;

        private SessionManager()
        {
            this.m_IsRunning = false;
            this.m_RunningLock = new object();
            this.m_Lock = new ReaderWriterLock();
            this.m_StopEvent = new ManualResetEvent(false);
        }

        /// <summary>
        /// Adds a session to the manager
        /// </summary>
        /// <param name="database">The database holding the session token to add</param>
        public static void AddSession(Database database)
        {
            if (database == null || database.Server == null)
                return;

            EnsureIsRunning();

            var serializedAssertion = database.SessionToken?.SerializedToken;
            // Both the serialized form and the inner token must be present; otherwise nothing is
            // registered and no error is raised.
            if (serializedAssertion == null || database.SessionToken?.Token?.Token == null)
                return;

            Instance.m_Lock.AcquireWriterLock(-1);
            try
            {
                // Assigning through the indexer replaces an existing entry with the same key
                // rather than throwing.
                Instance.m_SessionTokenReferences[serializedAssertion] = new SessionTokenReference(database.Server, database.SessionToken);
            }
            finally
            {
                Instance.m_Lock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Gets a session from the manager using an assertion string
        /// </summary>
        /// <param name="serializedAssertion">A session assertion string</param>
        /// <returns>A session token object specific to the assertion string. If no match is found, an InvalidSessionException is thrown.</returns>
        public static SessionToken GetSessionToken(string serializedAssertion)
        {
            EnsureIsRunning();
            Instance.m_Lock.AcquireReaderLock(-1);

            try
            {
                // A missing key, a collected target or a target that is not a SessionToken all end
                // at the exception below; Target is read again because collection can happen after
                // IsAlive returned true.
                if (Instance.m_SessionTokenReferences.ContainsKey(serializedAssertion) && Instance.m_SessionTokenReferences[serializedAssertion].Reference.IsAlive)
                {
                    SessionToken sessionToken = Instance.m_SessionTokenReferences[serializedAssertion].Reference.Target as SessionToken;
                    if (sessionToken != null)
                    {
                        return sessionToken;
                    }
                }
                // Thrown inside try so the finally still releases the reader lock.
                throw new InvalidSessionException();
            }
            finally
            {
                Instance.m_Lock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Removes a session based on the assertion string
        /// </summary>
        /// <param name="serializedAssertion">The assertion string used to identify the session object</param>
        public static void RemoveSession(string serializedAssertion)
        {
            EnsureIsRunning();
            if (Instance.m_SessionTokenReferences.ContainsKey(serializedAssertion))
            {
                Instance.m_Lock.AcquireWriterLock(-1);
                try
                {
                    Instance.m_SessionTokenReferences.Remove(serializedAssertion);
                }
                finally
                {
                    Instance.m_Lock.ReleaseWriterLock();
                }
            }
        }

        /// <summary>
        /// Renews a session object. Removes the old session, and replaces it with a new session
        /// </summary>
        /// <param name="oldToken">The old session token. Will be removed</param>
        /// <param name="database">The database holding the new session token. Will be put in its place</param>
        public static void RenewSession(SessionToken oldToken, Database database)
        {
            if (oldToken == null || database == null)
                return;

            EnsureIsRunning();
            // Removing before adding matters: if the new token serializes to the same string as
            // the old one, the entry ends up present rather than deleted.
            RemoveSession(oldToken.SerializedToken);
            AddSession(database);
        }

        public static void EnsureIsRunning()
        {
            if (!Instance.m_IsRunning)
            {
                lock (Instance.m_RunningLock)
                {
                    if (!Instance.m_IsRunning)
                    {
                        // A fresh table per start means sessions registered before a Stop are not
                        // carried over.
                        Instance.m_SessionTokenReferences = new Dictionary<string, SessionTokenReference>();
                        Instance.m_StopEvent.Reset();
                        Instance.m_RefreshThread = new Thread(RefreshThreadWork);
                        Instance.m_RefreshThread.Start();
                        Instance.m_IsRunning = true;
                    }
                }
            }
        }

        public static void Stop()
        {
            if (!Instance.m_IsRunning)
                return;

            // Setting the event makes WaitOne in RefreshThreadWork return true, so the loop breaks
            // and Join returns once any pass in progress has finished.
            Instance.m_StopEvent.Set();
            Instance.m_IsRunning = false;
            Instance.m_RefreshThread.Join();
            Instance.m_RefreshThread = null;
            Instance.m_SessionTokenReferences = null;

        }

        /// <summary>
        /// Wraps the token in a temporary Database to reuse its refresh call; any exception counts
        /// as a failed refresh, which gets the entry removed.
        /// </summary>
        private static bool RefreshSession(SessionTokenReference sessRef)
        {
            try
            {
                Database db = new Database
                {
                    Server = sessRef.Server,
                    SessionToken = sessRef.Reference.Target as SessionToken
                };

                return db.RefreshSession();
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static void RefreshThreadWork()
        {
            while (Instance.m_IsRunning)
            {
                // WaitOne returns false on timeout, so a pass runs; true means Stop signalled.
                if (Instance.m_StopEvent.WaitOne(RefreshInterval))
                    break;

                // Keys are collected and removed after the loop because changing a Dictionary
                // while enumerating it throws.
                List<string> eliminatingList = new List<string>();

                Instance.m_Lock.AcquireWriterLock(-1);
                try
                {
                    foreach (var sessionRef in Instance.m_SessionTokenReferences)
                    {
                        if (!sessionRef.Value.Reference.IsAlive)
                        {
                            eliminatingList.Add(sessionRef.Key);
                            continue;
                        }
                        // A live token whose refresh returns true keeps its entry; any other
                        // outcome marks it for removal.
                        if (sessionRef.Value.Reference.Target is SessionToken && RefreshSession(sessionRef.Value))
                        {
                            continue;
                        }
                        else
                        {
                            eliminatingList.Add(sessionRef.Key);
                        }
                    }
                }
                finally
                {
                    Instance.m_Lock.ReleaseWriterLock();
                }

                if (eliminatingList.Count > 0)
                {
                    Instance.m_Lock.AcquireWriterLock(-1);
                    try
                    {
                        foreach (var sessionRef in eliminatingList)
                        {
                            Instance.m_SessionTokenReferences.Remove(sessionRef);
                        }
                    }
                    finally
                    {
                        Instance.m_Lock.ReleaseWriterLock();
                    }
                }
            }
        }

        #endregion

        #region Singleton Members
        private class Singleton
        {
            internal static readonly SessionManager Instance = new SessionManager();
        }

        private static SessionManager Instance
        {
            get
            {
                return Singleton.Instance;
            }
        }
        #endregion
    }
}
