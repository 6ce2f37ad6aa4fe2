/*
 * Computes entry and volume security for a web session in the background and hands results back in
 * pieces. RequestSecurity pushes a SecurityItem onto a stack and calls StartThread, which queues
 * Run on the thread pool. Run pops items, works out entry listings in batches of ten IDs and
 * volume rights one volume at a time, and adds them to shared collections, each guarded by its own
 * lock. Each later RequestSecurity call swaps those collections out, returns what has built up,
 * and reports how much work is left. Dispose sets m_aborted, which Run checks at the top of each
 * loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Threading;
using System.Web.SessionState;
using Obnevio.WebAccess.Common.Security;
using Obnevio.WebAccess.Common.Util;
using LFSO91Lib;
using Web.Util;
using System.Globalization;

namespace Obnevio.WebAccess.Common
{
    public class SecurityManager : IDisposable
    {
        /// <summary>
        /// A stack, so the most recently requested item is processed first.
        /// </summary>
        private Stack<SecurityItem> m_securityItems;
        private ReaderWriterLockSlim m_securityItemsLock;

        /// <summary>
        /// The item Run is working on; RequestSecurity counts it in "itemsLeft" until Run sets it
        /// back to null.
        /// </summary>
        private SecurityItem m_currentSecurityItem;
        /// <summary>
        /// Captured here because the worker runs on a thread-pool thread, where HttpContext.Current
        /// is not set.
        /// </summary>
        private HttpSessionState m_session;

        private bool m_aborted;
        /// <summary>
        /// 0 means no worker is queued and 1 means one is queued or running; it is only changed
        /// with Interlocked.Exchange.
        /// </summary>
        private int m_isQueuedFlag; // used for atomic changes in the thread is started flag flag
        private List<EntryListingDatum> m_entryListingDatum;
        private object m_entryListingDatumLock;
        private Dictionary<string, VolumeSecurityObject> m_volumeRights;
        private object m_volumeRightsLock;

        /// <summary>
        /// Copied from the requesting thread in StartThread so the worker formats values with the
        /// same culture.
        /// </summary>
        private CultureInfo m_culture;

        /// <summary>
        /// Initializes a security manager 
        /// </summary>
        public SecurityManager()
        {
            m_session = HttpContext.Current.Session;
            m_securityItems = new Stack<SecurityItem>();
            m_securityItemsLock = new ReaderWriterLockSlim();
            m_entryListingDatum = new List<EntryListingDatum>();
            m_entryListingDatumLock = new object();
            m_volumeRights = new Dictionary<string, VolumeSecurityObject>();
            m_volumeRightsLock = new object();
        }

        /// <summary>
        /// Thread main
        /// </summary>
        /// <param name="o">unused</param>
        private void Run(object o)
        {
            CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = m_culture;

            try
            {
                while (true)
                {
                    if (m_aborted)
                    {
                        return;
                    }

                    // The upgradeable lock makes the empty check and the Pop one atomic step,
                    // because only one thread can hold it in upgradeable mode.
                    using (Lock.GetUpgradeableReaderLock(m_securityItemsLock))
                    {
                        if (m_securityItems.Count == 0)
                        {
                            // An empty stack ends the worker; the finally block then clears the
                            // queued flag.
                            return;
                        }
                        using (Lock.GetWriterLock(m_securityItemsLock))
                        {
                            m_currentSecurityItem = m_securityItems.Pop();
                        }
                    }

                    try
                    {
                        string repository = m_currentSecurityItem.Repository;
                        int[] ids = m_currentSecurityItem.Ids;
                        int[] volumeIds = m_currentSecurityItem.VolumeIds;
                        WebAccessSession wasession = WebAccessSession.GetSessionObject(m_session);
                        LFDatabase repo = UtilClass.CloneDatabase(wasession.ConnectionManager.GetRepositoryByName(repository));

                        if (ids != null)
                        {
                            // Splits the IDs into batches of at most ten. For 23 IDs, i takes 0,
                            // 10 and 20, giving batches of 10, 10 and Math.Min(10, 3) = 3.
                            for (int i = 0; i < ids.Length; i += 10)
                            {
                                int securityCount = Math.Min(10, ids.Length - i);
                                int[] idsSubarray = new int[securityCount];
                                for (int j = 0; j < securityCount; ++j)
                                {
                                    idsSubarray[j] = ids[i + j];
                                }
                                EntryListingDatum ed = SecurityUtil.CalculateEntrySecurityListing(idsSubarray, repo);
                                lock (m_entryListingDatumLock)
                                {
                                    m_entryListingDatum.Add(ed);
                                }
                            }
                        }

                        if (volumeIds != null)
                        {
                            for (int i = 0; i < volumeIds.Length; i++)
                            {
                                // Result is keyed by the volume ID as a string, so a later result
                                // for the same volume replaces the earlier one.
                                VolumeSecurityObject vso = SecurityUtil.CalculateVolumeSecurity(new int[] { volumeIds[i] }, repo)[0];
                                lock (m_volumeRightsLock)
                                {
                                    m_volumeRights[volumeIds[i].ToString()] = vso;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing item does not stop the loop, and any batches it already added
                        // are kept.
                        ErrorHandler.Standardize(ex);
                    }

                    using (Lock.GetWriterLock(m_securityItemsLock))
                    {
                        m_currentSecurityItem = null;
                    }
                }
            }
            finally
            {
                // The flag is cleared before the stack is checked. An item pushed after this point
                // can then queue a new worker itself, and an item pushed earlier is caught by the
                // check below.
                Interlocked.Exchange(ref m_isQueuedFlag, 0);
                Thread.CurrentThread.CurrentCulture = originalCulture;
                using (Lock.GetReaderLock(m_securityItemsLock))
                {
                    if (m_securityItems.Count > 0)
                    {
                        StartThread();
                    }
                }
            }
        }

        /// <summary>
        /// Starts running the thread if it isn't already
        /// </summary>
        private void StartThread()
        {
            // Call start thread if thread is not already queued
            if (Interlocked.Exchange(ref m_isQueuedFlag, 1) == 0)
            {
                m_culture = Thread.CurrentThread.CurrentCulture;
                ThreadPool.QueueUserWorkItem((unused) =>
                {
                    Run(null);
                });
            }
        }

        public Dictionary<string, object> RequestSecurity(string repository, int[] ids, int[] volumeIds)
        {
            // Add security items to the stack
            if (ids != null || volumeIds != null)
            {
                // StartThread runs while the writer lock is held, so the check in Run's finally
                // block sees this push either before or after it, never halfway through.
                using (Lock.GetWriterLock(m_securityItemsLock))
                {
                    m_securityItems.Push(new SecurityItem(repository, ids, volumeIds));
                    StartThread();
                }
            }


            Dictionary<String, object> ret = new Dictionary<String, object>();

            // Get entry listings
            List<EntryListingDatum> eld = null;
            lock (m_entryListingDatumLock)
            {
                // Swapping in a new list under the lock lets the worker keep adding while this
                // call reads the old list without holding the lock.
                eld = m_entryListingDatum;
                m_entryListingDatum = new List<EntryListingDatum>();
            }
            // ToArray copies the list before Clear empties it, so the returned array keeps its
            // data.
            ret.Add("entryListingDatum", eld.ToArray());
            eld.Clear();

            Dictionary<string, VolumeSecurityObject> vd = null;
            lock (m_volumeRightsLock)
            {
                vd = m_volumeRights;
                // Same swap for volume rights. A copy of the old dictionary is placed in the
                // result.
                m_volumeRights = new Dictionary<string, VolumeSecurityObject>();
            }
            // The result gets a copy of the swapped-out dictionary, which is then cleared.
            ret.Add("volumeRights", new Dictionary<string, VolumeSecurityObject>(vd));
            vd.Clear();

            // put work left in queue
            using (Lock.GetReaderLock(m_securityItemsLock))
            {
                // Counts queued items plus the one in progress. For example, two items on the
                // stack and one being processed gives 3.
                ret["itemsLeft"] = m_securityItems.Count + (m_currentSecurityItem == null ? 0 : 1);
            }

            return ret;
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Stop worker thread
            m_aborted = true;

            // Dispose left over security items
            foreach (SecurityItem item in m_securityItems)
            {
                // Only the item's ID arrays are dropped.
                item.Dispose();
            }
            m_securityItems.Clear();
        }

        /// <summary>
        /// The simple construct to store IDs
        /// </summary>
        private class SecurityItem : IDisposable
        {
            private string m_repository;
            private int[] m_ids;
            private int[] m_volumeIds;
            
            public string Repository { get { return m_repository; } }
            public int[] Ids { get { return m_ids; } }
            public int[] VolumeIds { get { return m_volumeIds; } }

            public SecurityItem(string repository, int[] ids, int[] volumeIds)
            {
                m_repository = repository;
                m_ids = ids;
                m_volumeIds = volumeIds;
            }

            public void Dispose()
            {
                m_ids = null;
                m_volumeIds = null;
            }
        }
    }
}
