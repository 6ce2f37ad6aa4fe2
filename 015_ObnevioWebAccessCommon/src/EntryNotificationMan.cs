/*
 * Tracks when the entry a user is viewing changes in a repository, using one manager per HTTP
 * session and a background thread that listens for repository notifications. GetInstance creates
 * or replaces the session's manager, and creating a manager starts its listener thread. WatchEntry
 * sets the current entry id. Every few seconds the thread drains queued notifications, stamps the
 * current entry's last event time and moves its subscription to that entry. GetEntryHasChanged
 * compares that stamp with the caller's last load time and re-watches the entry when needed.
 * SubscriptionMap is shared across threads and guarded by locking on itself.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    public class EntryNotificationManager
    {
        /// <summary>
        /// Milliseconds the listener sleeps between rounds, so a change is noticed up to about
        /// three seconds after it happens, plus the time to drain notifications.
        /// </summary>
        public const int TIMEOUT_INTERVAL = 3000;
        /// <summary>
        /// Entry currently watched: -2 from construction until WatchEntry succeeds, and set back to
        /// -2 by Reset.
        /// </summary>
        internal int EntryID;
        internal System.Threading.Thread ListenerThread;
        internal string DatabaseName;
        /// <summary>
        /// Maps notification subscription id to subscribed entry id; after UpdateSubscriptions
        /// changes it, it holds exactly one pair.
        /// </summary>
        private Dictionary<int, int> SubscriptionMap;
        /// <summary>
        /// Static, so one listing-parameters object is shared by all managers in all sessions.
        /// </summary>
        private static LFSO91Lib.LFSingleListingParams s_elparams;
        public string Logs = string.Empty;
        /// <summary>
        /// Last local time a notification was seen for each entry id; entries are added or
        /// overwritten but never removed.
        /// </summary>
        private Dictionary<int, DateTime> DictLastEventTime;
        private EntryNotificationManager(string dbname)
        {
            initFolderNotificationMan(dbname);
        }

        private void initFolderNotificationMan(string dbname)
        {
            EntryID = -2;
            Logs = string.Empty;
            DictLastEventTime = new Dictionary<int, DateTime>();
            DatabaseName = dbname;
            SubscriptionMap = new Dictionary<int, int>();
            StartListenerThread();
        }

        /// <summary>
        /// The manager lives in session state under "NotificationMan". Outside a request or without
        /// a session, the getter returns null and the setter does nothing.
        /// </summary>
        private static EntryNotificationManager instance
        {
            get
            {
                HttpSessionState session = System.Web.HttpContext.Current == null ? null : System.Web.HttpContext.Current.Session;
                if (session == null)
                    return null;
                return (EntryNotificationManager)session["NotificationMan"];
            }
            set
            {
                HttpSessionState session = System.Web.HttpContext.Current == null ? null : System.Web.HttpContext.Current.Session;
                if (session != null)
                    session["NotificationMan"] = value;
            }
        }

        /// <summary>
        /// Built lazily on first use with the modify-time and creation-time columns, which
        /// WatchEntry uses to read an entry.
        /// </summary>
        private static LFSO91Lib.LFSingleListingParams SingleListingParams
        {
            get
            {
                if (s_elparams == null)
                {
                    s_elparams = new LFSO91Lib.LFSingleListingParamsClass();
                    //Add standard columns
                    s_elparams.AddStandardColumn(LFSO91Lib.Column_Type.Column_EntryModifyTime);//modify time
                    s_elparams.AddStandardColumn(LFSO91Lib.Column_Type.Column_EntryCreationTime);//creation time
                }
                return s_elparams;
            }
        }

        /// <summary>
        /// Initializes the manager for the specified repository
        /// </summary>
        /// <param name="dbname"></param>
        /// <returns></returns>
        public static EntryNotificationManager GetInstance(string dbname)
        {
            // No manager is returned when the repository's database or connection is missing or
            // the connection is terminated; callers then get null.
            WebAccessSession session = WebAccessSession.GetSessionObject();
            Repository repo = session.ConnectionManager.GetRepositoryByNameEx(dbname);
            LFSO91Lib.LFDatabase db = repo.DB;
            LFSO91Lib.LFConnection conn = repo.Conn;
            if (db == null || conn == null || conn.get_IsTerminatedEx(false))
                return null;

            if (instance == null)
            {
                instance = new EntryNotificationManager(dbname);
            }
            else if (instance != null && !string.Equals(instance.DatabaseName, dbname))
            {
                // Switching to a different repository aborts the old manager's listener before a
                // new manager is built for the new name.
                instance.Reset();
                instance = new EntryNotificationManager(dbname);
            }
            return instance;
        }

        /// <summary>
        /// Report that a event was detected for the current entry
        /// </summary>
        /// <returns></returns>
        public void SetChanged()
        {
            Logs += "SetChanged";
            Logger.LogMessage(Logger.LogLevel.Debug, "{0}:SetChanged {1}", DateTime.Now.ToLongTimeString(), EntryID);

            // The time is recorded against whatever entry is current at that moment, not against
            // the entry named in the notification.
            DictLastEventTime[EntryID] = DateTime.Now;
        }

        /// <summary>
        /// Aborts the listener thread; the thread's finally block then clears the subscriptions and
        /// disconnects the notification manager.
        /// </summary>
        private void Reset()
        {
            Logs += "Reset;";
            Logger.LogMessage(Logger.LogLevel.Debug, "{0}:Reset", DateTime.Now.ToLongTimeString());

            EntryID = -2;
            if (ListenerThread != null && ListenerThread.IsAlive)
            {
                ListenerThread.Abort();
            }
            ListenerThread = null;
        }

        /// <summary>
        /// Thread delegate of the thread object handling querying the scanner for updates.
        /// </summary>
        /// <param name="data"></param>
        private void notificationListenerDelegate(object data)
        {
            Logger.LogMessage(Logger.LogLevel.Debug, "notificationListenerDelegate");
            // par holds the manager at index 0 and the repository at index 1, in the order
            // StartListenerThread adds them.
            System.Collections.ArrayList par = (System.Collections.ArrayList)data;
            EntryNotificationManager manager = (EntryNotificationManager)par[0];
            Repository repo = (Repository)par[1];
            LFSO91Lib.LFDatabase db = repo.DB;
            LFSO91Lib.LFConnection conn = repo.Conn;
            LFSO91Lib.LFNotificationManager notifMan = db.GetNotificationManager();
            notifMan.Connect();
            // Queuing notifications lets each round drain everything that arrived during the sleep
            // with WaitGetNotification.
            notifMan.QueueNotifications();

            try
            {
                while (true)
                {
                    // The repository's database and connection are read again every round, so a
                    // replaced connection is picked up and a terminated one ends the loop.
                    db = repo.DB;
                    conn = repo.Conn;
                    System.Threading.Thread.Sleep(TIMEOUT_INTERVAL);

                    if (conn == null || conn.get_IsTerminatedEx(false))
                    {
                        break;
                    }
                    try
                    {
                        // Reading the GUID probes whether the connection still works. Any error
                        // other than an abort terminates the connection and ends the loop.
                        string guid = conn.GUID; // test thread interrupt, make sure that the threads is alive.
                    }
                    catch (System.Threading.ThreadAbortException ex)
                    {
                        // Aborts are rethrown so they reach the outer handler and the finally
                        // block instead of this error path.
                        throw ex;
                    }
                    catch (System.Exception ex)
                    {
                        try
                        {
                            conn.Terminate();
                        }
                        catch (System.Exception ex1)
                        {
                        }
                        break;
                    }
                    try
                    {
                        LFSO91Lib.LFNotification notif = null;

                        do
                        {
                            // Each wait lasts up to 100 ms, and reading stops at the first wait
                            // that returns nothing. Each notification received stamps the current
                            // entry once.
                            notif = notifMan.WaitGetNotification(100);

                            if (notif != null)
                            {
                                Logger.LogMessage(Logger.LogLevel.Debug, "notificationListenerDelegate hasEvent()");
                                manager.SetChanged();
                            }

                        } while (notif != null);
                        // After draining, the subscription follows the current EntryID if it
                        // changed; any error in this round is swallowed and the loop goes on to
                        // the next round.
                        manager.UpdateSubscriptions(notifMan, db);
                    }
                    catch (System.Threading.ThreadAbortException ex)
                    {
                        throw ex;
                    }
                    catch (System.Exception ex)
                    {
                    }
                }
                Logger.LogMessage(Logger.LogLevel.Debug, "FolderNotificationMan Finished()");
            }
            catch (System.Threading.ThreadAbortException ex)
            {
                Logger.LogMessage(Logger.LogLevel.Debug, "FolderNotificationMan ThreadAbortException");
            }
            catch (System.Exception ex)
            {
                Logger.LogMessage(Logger.LogLevel.Debug, "FolderNotificationMan ThreadAbortException");
            }
            finally
            {
                try
                {
                    // Runs however the loop ends. Clearing ListenerThread lets GetEntryHasChanged
                    // see that the thread is gone, and clearing DatabaseName makes the next
                    // GetInstance call build a new manager with a new listener.
                    manager.ListenerThread = null;
                    lock (SubscriptionMap)
                    {
                        SubscriptionMap.Clear();
                    }
                    manager.DatabaseName = "";
                    notifMan.Disconnect();
                }
                catch (System.Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Initiate the notification thread. 
        /// </summary>
        /// <returns></returns>
        private bool StartListenerThread()
        {
            try
            {
                WebAccessSession session = WebAccessSession.GetSessionObject();
                // The thread's repository comes from GetLoggedInRepositoryEx, not from the name
                // passed to the constructor.
                Repository repo = session.ConnectionManager.GetLoggedInRepositoryEx();
                LFSO91Lib.LFConnection conn = repo.Conn;
                
                if (repo.DB == null || conn == null || conn.get_IsTerminatedEx(false))
                    return false;

                ListenerThread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(notificationListenerDelegate));
                // The thread takes the request thread's culture, runs in the background so it does
                // not keep the process alive, and uses below-normal priority.
                ListenerThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                ListenerThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                ListenerThread.Name = "WA Notification Listener Thread for repo:" + repo.Name;

                System.Collections.ArrayList par = new System.Collections.ArrayList(2);
                par.Add(this);
                par.Add(repo);
                ListenerThread.IsBackground = true;
                ListenerThread.Priority = System.Threading.ThreadPriority.BelowNormal;
                ListenerThread.Start(par);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                Logger.LogMessage(Logger.LogLevel.Debug, ex.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// When the current EntryID is not already subscribed, every existing subscription is
        /// cancelled (errors ignored) and one new one is made: a folder subscription for folders,
        /// an entry subscription otherwise, each for added, renamed and removed entries and changed
        /// attachment data. Example: map {12:5} with EntryID 8 becomes {new id:8}; with EntryID 5
        /// nothing changes.
        /// </summary>
        public bool UpdateSubscriptions(LFSO91Lib.LFNotificationManager notifMan, LFSO91Lib.LFDatabase db)
        {
            lock (SubscriptionMap)
            {
                if (!SubscriptionMap.ContainsValue(EntryID))
                {
                    foreach (int subid in SubscriptionMap.Keys)
                    {
                        try
                        {
                            notifMan.UnsubscribeNotification(subid);
                        }
                        catch (System.Exception ex)
                        {
                        }
                    }
                    SubscriptionMap.Clear();

                    int folsubid = -1;
                    LFSO91Lib.LFEntry currentFol = db.GetEntryByID(EntryID);
                    if (currentFol.EntryType == LFSO91Lib.Entry_Type.Entry_TypeFolder)
                    {
                        folsubid = notifMan.SubscribeNotification(LFSO91Lib.Subscription_Type.SubscriptionFolder, currentFol, LFSO91Lib.Notification_Subscription.SubscriptionAddEntry | LFSO91Lib.Notification_Subscription.SubscriptionModifyEntryName | LFSO91Lib.Notification_Subscription.SubscriptionRemoveEntry | LFSO91Lib.Notification_Subscription.SubscriptionModifyAttachmentData);
                    }
                    else
                    {
                        folsubid = notifMan.SubscribeNotification(LFSO91Lib.Subscription_Type.SubscriptionEntry, currentFol, LFSO91Lib.Notification_Subscription.SubscriptionAddEntry | LFSO91Lib.Notification_Subscription.SubscriptionModifyEntryName | LFSO91Lib.Notification_Subscription.SubscriptionRemoveEntry | LFSO91Lib.Notification_Subscription.SubscriptionModifyAttachmentData);
                    }
                    SubscriptionMap[folsubid] = currentFol.ID;
                }
            }
            return true;
        }

        public bool WatchEntry(string dbname, int entryID)
        {
            try
            {
                WebAccessSession session = WebAccessSession.GetSessionObject();
                LFSO91Lib.LFDatabase db = session.ConnectionManager.GetRepositoryByName(dbname);
                // Fetching the listing and its first datum checks that the entry can be read; if
                // this throws, EntryID is left as it was.
                LFSO91Lib.LFSingleEntryListing cbl = (LFSO91Lib.LFSingleEntryListing)db.GetSingleEntryListingByID(entryID, SingleListingParams);
                object data = cbl.get_Datum(1, 1);
                // Column 1 holds the modify time, not an id, so the given id is always used.
                EntryID = entryID; //invalid folder will have null entry data
                return true;
            }
            catch (System.Exception ex)
            {
                if (ex is System.Runtime.InteropServices.COMException)
                {
                    System.Runtime.InteropServices.COMException exception = (System.Runtime.InteropServices.COMException)ex;
                    int errorCode = ErrorHandler.ConvertToLfError(exception.ErrorCode);
                    switch (errorCode)
                    {
                        // Session and connection errors are rethrown so the caller sees the lost
                        // login; every other failure is logged and reported as false.
                        case (int)LfErrorEnum.EIC_NOT_IDENTIFIED:
                        case (int)LfErrorEnum.EIC_INVALID_CONNECTION:
                        case (int)LfErrorEnum.LFCR_E_INVALID_SESSION:
                            throw exception;
                        default:
                            Logger.LogException(ex);
                            return false;
                    }
                }
                Logger.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Gets the last event time in UTC format. 
        /// </summary>
        /// <param name="folId"></param>
        /// <returns></returns>
        public string GetLastEventTime(int folId)
        {
            // An entry that was never stamped returns the text "No Event Marked" instead of a
            // time.
            if (!DictLastEventTime.ContainsKey(folId))
            {
                return "No Event Marked";
            }
            DateTime dt = DictLastEventTime[folId];
            // The stored local time is converted to UTC and written in the sortable "s" pattern,
            // which carries no zone marker.
            return dt.ToUniversalTime().ToString("s");
        }

        /// <summary>
        /// Returns TRUE if a change to the entry has been seen since the last
        /// time the method was called. Returns FALSE otherwise.
        /// </summary>
        /// <returns></returns>
        public bool GetEntryHasChanged(string dbname, int entryID, DateTime lastLoadTime)
        {
            bool fHasChanged = false;

            // Clears the text that SetChanged and Reset append to Logs.
            Logs = string.Empty;
            // An entry with no stamp counts as unchanged, and a stamp later than lastLoadTime
            // counts as changed. The stamps are local times taken from DateTime.Now and are
            // compared with lastLoadTime as given.
            if (!DictLastEventTime.ContainsKey(entryID))
            {
                fHasChanged = false;
            }
            else
            {
                DateTime lastEventTime = DictLastEventTime[entryID];
                if (lastEventTime > lastLoadTime)
                {
                    fHasChanged = true;
                }
            }

            // The entry is watched again when the caller asks about a different entry or the
            // listener is gone. The result was computed before this, so a newly watched entry can
            // report a change only on later calls, and session errors from WatchEntry propagate
            // from here.
            if (entryID != this.EntryID || ListenerThread == null || !ListenerThread.IsAlive)
            {
                WatchEntry(dbname, entryID);
            }

            return fHasChanged;
        }

    }

    [Serializable()]
    public class FolderNotification
    {
        public int FolderId;
    }

}
