/*
 * Connects one session's notification manager on a thread-pool thread, then polls it on a timer
 * and turns each subscription notification into a folder-change message for the session. Subscribe
 * and unsubscribe requests are checked against the shared static SubscriptionQueue and handed to
 * it together with this notifier. AddSubscription and RemoveSubscription keep the subscription-id
 * to folder map that the timer reads to translate notifications, and that dictionary is also the
 * lock around every use of it. Nothing is polled until the connection attempt has finished, and
 * the timer is discarded once the manager is found disconnected, which IsActive reports.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using Obnevio.WebAccess.Common.Util;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Activity;
using System.Threading;
using System.Diagnostics;
using Web.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Record of one subscription: the id the manager uses in notifications, plus the folder and
    /// repository it covers.
    /// </summary>
    internal class NotificationSubscription : INotificationSubscription
    {
        public int SubscriptionId { get; internal set; }
        public int FolderId { get; internal set; }
        public string Repository { get; internal set; }
    }

    /// <summary>
    /// FolderChangeNotifier is an implementation of IFolderChange which relies
    /// upon the notification manager provided by the Obnevio server to send notifications of folder
    /// changes.
    /// </summary>
    public class FolderChangeNotifier : MarshalByRefObject, IDisposable, IFolderChange, IFolderChangeSubscriptions
    {
        /// <summary>
        /// Null once disposed, reset or stopped after a lost connection; IsActive is simply whether
        /// it is set.
        /// </summary>
        private TimerWrapper timer;
        /// <summary>
        /// Keyed by subscription id; the dictionary itself is the lock object for every read and
        /// write of it.
        /// </summary>
        private Dictionary<int, INotificationSubscription> subscriptions = new Dictionary<int, INotificationSubscription>();
        private INotificationManager notManager = null;
        /// <summary>
        /// Updated on subscribe, unsubscribe and each received notification, and exposed read-only
        /// through LastActivity.
        /// </summary>
        private DateTime lastActivity = DateTime.Now;
        private IWebStorageQueue<Web.Util.LongPollMessage> messageQueue;
        private string sessionId;
        // connection related fields
        private volatile bool connectionAttemptCompleted = false;
        /// <summary>
        /// Makes only the first subscribe that finds the connection pending wait for it; later ones
        /// return at once.
        /// </summary>
        private volatile bool connectionAttemptWaited = false;
        /// <summary>
        /// Signalled only after a successful Connect call. When the manager was already connected
        /// or the attempt failed, only the completed flag changes, so a waiter runs out its 200 ms.
        /// </summary>
        private AutoResetEvent connectionCompletedEvent = new AutoResetEvent(false);
        private const int MAX_CONCURRENT_CONNECTS = 64;
        /// <summary>
        /// Static count of connect attempts running in all notifiers, raised and lowered with
        /// Interlocked inside the connect delegate.
        /// </summary>
        private static int runningConnectionAttempts = 0;
        /// <summary>
        /// Read once per instance; in cloud mode routine messages log at Important instead of
        /// Debug.
        /// </summary>
        private bool cloudMode = OperationMode.Mode == Mode.Cloud; 
        /// <summary>
        /// Reentrancy guard for TimerCallback: 1 while a run is in progress, set and cleared with
        /// Interlocked.Exchange.
        /// </summary>
        private int timerCallbackRunning = 0;

        public static void Initialize()
        {}

        /// <summary>Construction</summary>
        public FolderChangeNotifier(
            INotificationManager notManager, string sessionId, IWebStorageQueue<Web.Util.LongPollMessage> messageQueue)
        {
            // Fields are set before Initialize because the background connect and the timer both
            // read them.
            this.messageQueue = messageQueue;
            this.notManager = notManager;
            this.sessionId = sessionId;
            Initialize(sessionId);
        }

        /// <summary>
        /// Starts the connect on the thread pool and creates the polling timer without waiting for
        /// it, so the constructor returns at once. Any exception here, including the concurrency
        /// limit, is logged and swallowed; when the limit throws, no timer is created and IsActive
        /// stays false.
        /// </summary>
        private void Initialize(string sessionId)
        {
            Logger.LogMessage(cloudMode ? Logger.LogLevel.Important : Logger.LogLevel.Debug, "FolderChangeNotifier created");
            this.lastActivity = DateTime.Now;

            ThreadPoolWrapper connectThread = null;
            try
            {
                if (runningConnectionAttempts > MAX_CONCURRENT_CONNECTS)
                    throw new Exception("Exceeded maximum number of concurrent notification connections");
                connectThread = new ThreadPoolWrapper(
                    delegate (object unused)
                    {
                        Interlocked.Increment(ref runningConnectionAttempts);

                        Stopwatch stopwatch = Stopwatch.StartNew();
                        try
                        {
                            if (!notManager.IsConnected)
                            {
                                notManager.Connect();
                                // Set here and again in finally: the flag marks that the attempt
                                // has ended, whether or not it succeeded.
                                connectionAttemptCompleted = true;
                                connectionCompletedEvent.Set();
                                Logger.LogMessage(Logger.LogLevel.Important, "FolderChangeNotifier sessionId {0} connected. Elapsed: {1} ms", StringUtil.SafeSessionId(sessionId), stopwatch.ElapsedMilliseconds);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.LogInformationalException(ex);
                            Logger.LogMessage(Logger.LogLevel.Important, "FolderChangeNotifier sessionId: {0} connection failed. Elapsed: {1} ms. Message: {2}", StringUtil.SafeSessionId(sessionId), stopwatch.ElapsedMilliseconds, ex.Message);
                        }
                        finally
                        {
                            connectionAttemptCompleted = true;
                            Interlocked.Decrement(ref runningConnectionAttempts);
                        }
                    },
                    "NotificationManager Connect()", null, sessionId);
                connectThread.Start();

                // Seconds from config times 1000; the default 5 gives 5000 ms, used both as the
                // first delay and as the period.
                int mSecs = 1000 * WebServerUtil.GetWebConfigInt("FolderChangeNotificationTimerSeconds", 5, 1, int.MaxValue); // default: 5 seconds
                timer = new TimerWrapper(
                    delegate
                    {
                        // Ticks that arrive before the connect attempt ends are skipped rather
                        // than stopping the timer.
                        if (!connectionAttemptCompleted)
                            return;

                        try
                        {
                            // Once the attempt has ended, a missing or disconnected manager stops
                            // polling for good; nothing here reconnects.
                            if (notManager == null || !notManager.IsConnected)
                            {
                                timer.Dispose();
                                timer = null;
                            }
                            else
                            {
                                TimerCallback();
                            }
                        }
                        catch (NotConnectedException ex)
                        {
                            Logger.LogImportantException(ex);
                            timer.Dispose();
                            timer = null;
                        }
                        catch (Exception ex)
                        {
                            // Other errors are logged and the timer keeps running for the next
                            // tick.
                            Logger.LogImportantException(ex);
                        }
                    }, null, mSecs, mSecs, "FolderChangeNotifier.TimerCallback", sessionId);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
        }

        public bool IsActive { get { return timer != null; } }

        /// <summary>
        /// Stops polling without disconnecting the manager; IsActive turns false.
        /// </summary>
        public void ResetTimer()
        {
            try
            {
                // if timer is null, this does nothing. 
                timer?.Dispose();
                timer = null;
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
        }

        public DateTime LastActivity { get { return this.lastActivity; } }


        public static IFolderChangeSubscriptionQueue SubscriptionQueue = new FolderChangeSubscriptionQueue();

        /// <summary>
        /// Only logs and returns, without subscribing, when the manager is missing or its
        /// connection is still pending after the one-time wait. A null folder throws
        /// NullReferenceException.
        /// </summary>
        public void SubscribeToFolderChanges(string sessionId, FolderInfo folder)
        {
            this.lastActivity = DateTime.Now;
            if (folder == null)
            {
                throw new NullReferenceException("folder can't be null");
            }

            Logger.LogMessage(cloudMode? Logger.LogLevel.Important : Logger.LogLevel.Debug, "FolderChangeNotifier::SubscribeToFolderChanges sessionId: {0} folderId: {1}",
                StringUtil.SafeSessionId(sessionId), folder.Id);

            if (notManager == null)
            {
                Logger.LogMessage(Logger.LogLevel.Important, "FolderChangeNotifier: notManager null!");
                return;
            }

            if (!connectionAttemptCompleted)
            {
                if (!connectionAttemptWaited)
                {
                    // Only the first caller that finds the connection pending blocks here, for at
                    // most 200 ms; the flag is set afterwards whether or not the event fired.
                    connectionCompletedEvent.WaitOne(200); // wait for a brief period of time for the connection to complete
                    connectionAttemptWaited = true;
                }
                if (!connectionAttemptCompleted)
                {
                    Logger.LogMessage(Logger.LogLevel.Important, "FolderChangeNotifier: connection attempt not yet completed. sessionId: {0}", StringUtil.SafeSessionId(sessionId));
                    return;
                }
            }

            using (new LockWrapper(subscriptions))
            {
                // Skips a folder that already has a subscribe pending in the shared queue for this
                // session, so repeated requests do not create a second subscription.
                if (SubscriptionQueue.HasPendingSubscribe(folder.Id, sessionId))
                {
                    Logger.LogMessage(!cloudMode ? Logger.LogLevel.Debug : Logger.LogLevel.Important, "FolderChangeNotifier: skipping duplicate subscription");
                    return;
                }
            }

            SubscriptionQueue.SubscribeToFolderChanges(this, notManager, folder, sessionId);
        }

        /// <summary>
        /// Unlike subscribe, this never waits for the connection. It removes, through the shared
        /// queue, each known subscription whose folder id and repository name both match the
        /// folder.
        /// </summary>
        public void UnsubscribeToFolderChanges(string sessionId, FolderInfo folder)
        {
            this.lastActivity = DateTime.Now;
            if (folder == null)
            {
                throw new NullReferenceException("folder can't be null");
            }

            Logger.LogMessage(cloudMode ? Logger.LogLevel.Important : Logger.LogLevel.Debug, "FolderChangeNotifier::UnsubscribeToFolderChanges sessionId: {0} folderId: {1}",
                StringUtil.SafeSessionId(sessionId), folder.Id);

            if (notManager == null)
            {
                Logger.LogMessage(Logger.LogLevel.Important, "FolderChangeNotifier: notManager null! sessionId: {0}", StringUtil.SafeSessionId(sessionId));
                return;
            }

            if (!connectionAttemptCompleted)
            {
                Logger.LogMessage(Logger.LogLevel.Important, "FolderChangeNotifier: connection attempt not yet completed");
                return;
            }

            var subsToRemove = new List<INotificationSubscription>();
            if (SubscriptionQueue.HasPendingUnsubscribe(folder.Id, sessionId))
            {
                return;
            }

            // Matches are collected under the lock and queued after it is released, so no queued
            // call runs while the dictionary is being enumerated.
            using (new LockWrapper(subscriptions))
            {
                foreach (var sub in subscriptions.Values)
                {
                    if (sub.FolderId == folder.Id && sub.Repository == folder.Session.Repository.Name)
                    {
                        subsToRemove.Add(sub);
                    }
                }
            }

            foreach (var sub in subsToRemove)
            {
                SubscriptionQueue.UnsubscribeToFolderChanges(this, notManager, sub, sessionId);
            }
        }

        /// <summary>
        /// Overwrites any entry with the same subscription id and returns the resulting count:
        /// adding ids 3 and 5 returns 1 then 2, and adding 3 again still returns 2.
        /// </summary>
        public int AddSubscription(int subscriptionId, int folderId, string repositoryName)
        {
            using (new LockWrapper(subscriptions))
            {
                NotificationSubscription n = new NotificationSubscription()
                {
                    FolderId = folderId,
                    Repository = repositoryName,
                    SubscriptionId = subscriptionId
                };

                subscriptions[subscriptionId] = n;
                return subscriptions.Count;
            }
        }

        /// <summary>
        /// Removing an unknown id changes nothing; the returned count is the number of
        /// subscriptions still held.
        /// </summary>
        public int RemoveSubscription(int subscriptionId, int folderId)
        {
            using (new LockWrapper(subscriptions))
            {
                subscriptions.Remove(subscriptionId); // may not exist

                return subscriptions.Count;
            }
        }

        /// <summary>
        /// Drains every queued notification without blocking and sends at most one message per
        /// folder per run. If another run is active, or another thread holds the manager's monitor,
        /// this run returns at once and the notifications wait for a later tick.
        /// </summary>
        private void TimerCallback()
        {
            if (Interlocked.Exchange(ref timerCallbackRunning, 1) != 0)
            {
                // don't run until done
                return;
            }

            bool lockWasTaken = false;
            try
            {
                if (notManager == null)
                {
                    Logger.LogMessage(Logger.LogLevel.Important, "FolderChangeNotifier.TimerCallback: notManager null");
                    return;
                }

                if (!notManager.IsConnected)
                {
                    Logger.LogMessage(Logger.LogLevel.Important, "FolderChangeNotifier: !notManager.IsConnected");
                    return;
                }

                // TryEnter does not wait, so a busy manager never blocks a timer thread.
                if (Monitor.TryEnter(notManager))
                {
                    lockWasTaken = true;
                    List<int> foldersSent = new List<int>();
                    Notification note;

                    // A timeout of 0 returns queued notifications one at a time and null once none
                    // are left, which ends the loop.
                    while ((note = notManager.WaitForNotification(0)) != null)
                    {
                        this.lastActivity = DateTime.Now;
                        int subId = note.SubscriptionId;
                        int folderId = 0;

                        using (new LockWrapper(subscriptions))
                        {
                            // Find folderId for this subscription, if we know about it.
                            foreach (var sub in subscriptions.Values)
                            {
                                // Linear search by id; a notification for an unknown subscription
                                // leaves folderId at 0 and is dropped below.
                                if (sub.SubscriptionId == subId)
                                {
                                    folderId = sub.FolderId;
                                    break;
                                }
                            }
                        }

                        // Only send 1 notification at a time of a particular folder.
                        if ((folderId > 0) && !foldersSent.Contains(folderId))
                        {
                            // Notifications for folders 42, 42, 7, 42 in one run produce two
                            // messages, one for 42 and one for 7.
                            Web.Util.LongPollMessage mesg = new Web.Util.LongPollMessage()
                            {
                                Key = "FolderNotification",
                                Message = new FolderNotification() { FolderId = folderId }
                            };
                            messageQueue.SendMessage(mesg);
                            // Cloud mode also pushes the message through the long-poll channel.
                            if (OperationMode.Mode == Mode.Cloud)
                            {
                                RwsLongPoll.SendMessage(sessionId, mesg);
                            }
                            Logger.LogMessage(cloudMode ? Logger.LogLevel.Important : Logger.LogLevel.Debug,
                                "Sending folder change notification. SessionGuid: {0}, FolderId: {1}, SubscriptionId: {2}",
                                StringUtil.SafeSessionId(notManager.Session.Guid.ToString()), folderId, subId);
                            foldersSent.Add(folderId);
                        }
                    }
                }
            }
            catch (MalformedDataException ex)
            {
                Logger.LogMessage(Logger.LogLevel.Debug, "FolderChangeNotifier.TimerCallback MalformedDataException ({0})", ex.Message);
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
            }
            finally
            {
                // The monitor is released only if this run took it, and the guard is cleared last
                // so the next tick can run even after an exception.
                if (lockWasTaken)
                {
                    Monitor.Exit(notManager);
                }
                Interlocked.Exchange(ref timerCallbackRunning, 0);
            }
        }

        /// <summary>
        /// Stops the timer first, then disconnects and shuts down the manager; errors from those
        /// two calls are logged, not thrown.
        /// </summary>
        public void Dispose()
        {
            if (this.timer != null)
                this.timer.Dispose();
            this.timer = null;

            try
            {
                if (this.notManager != null)
                {
                    notManager.Disconnect();
                    notManager.Shutdown();
                }
            }
            catch (Exception e)
            {
                Logger.LogInformationalException(e);
            }
        }
    }
}
