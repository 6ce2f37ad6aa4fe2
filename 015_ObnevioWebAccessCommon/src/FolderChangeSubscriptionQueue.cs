/*
 * Runs folder-change subscribe and unsubscribe jobs on a fixed set of worker threads, so callers
 * never wait on the repository. Callers add jobs to a shared list and signal an event. Each worker
 * takes the first queued job whose session has no job running, and tracks it in runningJobs until
 * it finishes. For a given session, jobs therefore run one at a time and in queue order, while
 * jobs for different sessions run in parallel. Each job locks its notification manager, calls
 * Subscribe or Unsubscribe, then records the result on the FolderChangeNotifier under that
 * notifier's lock. Counters for successes, errors and processed jobs are updated with Interlocked
 * and exposed as properties.
 */
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Activity;
using Obnevio.WebAccess.Common.Util;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Web.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Single Queue and thread instance for processing folder change notification subscriptions
    /// </summary>
    public class FolderChangeSubscriptionQueue : IFolderChangeSubscriptionQueue
    {
        /// <summary>
        /// Counts the workers currently inside FolderSubscriptionLoop; each worker increments it
        /// when it starts and decrements it when it leaves.
        /// </summary>
        private int runningThreadCount;
        private const int MAX_JOB_QUEUE_SIZE = 10000; // throttle the number of notification subscriptions that can be queued
        /// <summary>
        /// FIFO list of waiting jobs. This list is also the lock object that guards runningJobs, so
        /// both collections are always read and changed together.
        /// </summary>
        private List<SubscriptionJob> jobQueue = new List<SubscriptionJob>();
        /// <summary>
        /// Jobs that a worker has taken out of jobQueue, keyed by JobId. A queued job is only
        /// started when no entry here has the same sessionId.
        /// </summary>
        private Dictionary<string, SubscriptionJob> runningJobs = new Dictionary<string, SubscriptionJob>();
        /// <summary>
        /// AutoResetEvent, so each Set wakes at most one waiting worker. The others still find work
        /// through their 100 ms timed wait.
        /// </summary>
        private AutoResetEvent enqueueEvent = new AutoResetEvent(false);

        private bool initialized = false;
        private bool exit = false;
        private int subscribeCount = 0;
        private int unsubscribeCount = 0;
        private int totalErrorCount = 0;
        private int processedCount = 0;
        /// <summary>
        /// Read once when the instance is created; it only chooses the log level of the per-thread
        /// statistics.
        /// </summary>
        private bool cloudMode = OperationMode.Mode == Util.Mode.Cloud;

        /// <summary>
        /// job queue object used for subscribing and unsubscribing to folder change notificaitons. maintained by a worker thread (FolderSubscriptionLoop)
        /// </summary>
        private class SubscriptionJob
        {
            public SubscriptionJob()
            {
            }
            public string JobId = Guid.NewGuid().ToString();
            public INotificationManager notManager;
            public DateTime enqueueTime = DateTime.Now;
            public FolderChangeNotifier notifier;
            public IFolderInfo folder;
            public string sessionId;
            public int folderId;
            public INotificationSubscription subscription;
            public bool subscribe;
        }

        public FolderChangeSubscriptionQueue()
        {
            InitializeThreads();
        }

        /// <summary>
        /// Called from the constructor and from every enqueue. The quick check outside the lock
        /// skips the lock once threads are running. The check inside the lock starts threads only
        /// once, so after initialized is set no new threads are started, even if runningThreadCount
        /// later falls to zero.
        /// </summary>
        public void InitializeThreads()
        {
            if (this.exit)
                return;

            if (runningThreadCount > 0 && initialized)
                return;

            lock (this)
            {
                if (initialized) //just do once
                {
                    return;
                }
                initialized = true;

                //create worker threads
                int workerThreads = (int)OperationMode.Mode == (int)Util.Mode.Web ? 8 : 4; // web mode has no notifications loop, faster queue turnaround
                for (int i = 0; i < workerThreads; i++)
                {
                    var t = new ThreadPoolWrapper(new WaitCallback(unused =>
                    {
                        // Counted on the pool thread itself, so the count only includes loops that
                        // have actually started.
                        Interlocked.Increment(ref runningThreadCount);
                        try
                        {
                            FolderSubscriptionLoop();
                        }
                        catch (Exception e)
                        {
                            // Only reached if something escapes the loop's own catch; the worker
                            // then ends and its count is released in finally.
                            Logger.LogImportantException(e); // should be just a logic error
                        }
                        finally
                        {
                            Interlocked.Decrement(ref runningThreadCount);
                        }
                    }), "FolderChangeSubscriptionQueue", null, "", ThreadPoolPriority.Normal);
                    t.Start();
                }
            }
        }

        /// <summary>
        /// subscribe to folder change events. keep these toplevel
        /// </summary>
        private void FolderSubscriptionLoop()
        {
            DateTime lastLogTime = DateTime.MinValue;
            int jobsProcessed = 0;
            int errorCount = 0;
            long totalWait = 0;
            while (!exit)
            {
                SubscriptionJob job = null;
                try
                {
                    job = null;
                    using (new LockWrapper(jobQueue))
                    {
                        // Scans from the front and skips any job whose session already has a job
                        // running. For example, with A1 running and the queue holding A2 then B1,
                        // this worker takes B1 and A2 waits until A1 is removed from runningJobs.
                        for (int i = 0; i < jobQueue.Count; i++)
                        {
                            // Serialize this job queue by only running one job associated with a given session guid at a time
                            bool sessionIdInUse = false;
                            foreach (string l in runningJobs.Keys)
                            {
                                if (runningJobs[l].sessionId == jobQueue[i].sessionId)
                                {
                                    sessionIdInUse = true;
                                    break;
                                }
                            }
                            if (!sessionIdInUse)
                            {
                                job = jobQueue[i];
                                this.jobQueue.RemoveAt(i);
                                // Registered under the same lock that removed it from the queue,
                                // so no other worker can start a second job for this session in
                                // between.
                                runningJobs[job.JobId] = job;
                                break;
                            }
                        }
                    }
                    if (job == null)
                    {
                        // Waits for an enqueue signal or 100 ms, whichever comes first. The
                        // timeout lets the loop notice exit and pick up jobs that were blocked
                        // only by a running job of the same session.
                        enqueueEvent.WaitOne(100);
                        continue;
                    }
                    ++jobsProcessed;
                    TimeSpan waitTime = DateTime.Now.Subtract(job.enqueueTime);
                    // Only jobs that waited longer than 30 seconds are reported, and each thread
                    // logs at most once every 30 seconds so that a long backlog does not flood the
                    // log.
                    if (waitTime.TotalSeconds > 30)
                    {
                        if (DateTime.Now.Subtract(lastLogTime).TotalSeconds > 30)
                        {
                            Logger.LogMessage(Logger.LogLevel.Important, "FolderSubscriptionLoop subcription event waited in queue for {0} seconds", (int)waitTime.TotalSeconds);
                            lastLogTime = DateTime.Now;
                        }
                    }
                    System.Diagnostics.Stopwatch sw = Stopwatch.StartNew();
                    int folderId = 0;
                    int subscriptionId = 0;
                    try
                    {
                        // Locking the manager means two workers never call Subscribe or
                        // Unsubscribe on the same notification manager at once, even for different
                        // sessions.
                        using (new LockWrapper(job.notManager))
                        {
                            if (job.subscribe)
                            {
                                folderId = job.folder.Id;
                                Stopwatch sw3 = Stopwatch.StartNew();
                                var ns = job.notManager.Subscribe(
                                    (EntryInfo)job.folder,
                                    NotificationSubscriptionScope.DescendentsContentsAndProperties,
                                    (NotificationActivities)922222607, // keep this subset to improve performance
                                    NotificationSubscriptionOptions.None);
                                int subcriptionCount = 0;
                                using (new LockWrapper(job.notifier))
                                    subcriptionCount = job.notifier.AddSubscription(ns.Id, folderId, job.folder.Session.Repository.Name);
                                Logger.LogMessage(Logger.LogLevel.Important, "FolderSubscriptionLoop subscribed to folder. SessionGuid: {0}, EntryId: {1}, SubcriptionID: {2}, active subscriptions: {3}, Elapsed: {4} ms", StringUtil.SafeSessionId(job.notManager.Session.Guid.ToString()), job.folder.Id, ns.Id, subcriptionCount, sw3.ElapsedMilliseconds);
                                Interlocked.Increment(ref subscribeCount);
                            }
                            else
                            {
                                // Falls back to subscription ID 0 when the job carries no
                                // subscription object.
                                subscriptionId = job.subscription != null ? job.subscription.SubscriptionId : 0;
                                folderId = job.folderId;
                                Stopwatch sw2 = Stopwatch.StartNew();
                                job.notManager.Unsubscribe(subscriptionId);
                                int subcriptionCount = 0;
                                using (new LockWrapper(job.notifier))
                                    subcriptionCount = job.notifier.RemoveSubscription(subscriptionId, folderId);
                                Logger.LogMessage(Logger.LogLevel.Important, "FolderSubscriptionLoop unsubscribed from from folder. SessionGuid: {0}, SubscriptionId: {1}, active subscriptions: {2}, Elapsed: {3} ms", StringUtil.SafeSessionId(job.notManager.Session.Guid.ToString()), subscriptionId, subcriptionCount, sw2.ElapsedMilliseconds);
                                Interlocked.Increment(ref unsubscribeCount);
                            }
                        }
                    }
                    catch (System.IO.IOException ie) // thrown when the connection to rep is down
                    {
                        // errorCount is the per-thread figure for the periodic log;
                        // totalErrorCount is the shared total exposed by ErrorCount.
                        ++errorCount;
                        Interlocked.Increment(ref totalErrorCount);
                        Logger.LogInformationalException(ie); // shouldn't be an actual error since it can be caused by server outtage
                        job.notifier.ResetTimer(); // keep trying to reestablish the job, will error out for an hour

                    }
                    catch (System.Exception ukex)
                    {
                        ++errorCount;
                        Interlocked.Increment(ref totalErrorCount);
                        Logger.LogInformationalException(ukex);
                        // The diagnostic message reads job.notManager.Session, which can itself
                        // throw, so it has its own catch to keep the worker alive.
                        try
                        {
                            Logger.LogMessage(Logger.LogLevel.Important, "FolderSubscriptionLoop job failed. subcribe: {0}, SessionGuid: {1}, EntryId: {2}, SubcriptionID: {3}, Elapsed: {4} ms. Message: {5}", job.subscribe, StringUtil.SafeSessionId(job.notManager.Session.Guid.ToString()), folderId, subscriptionId, sw.ElapsedMilliseconds, ukex.Message);
                        }
                        catch (Exception logExcp)
                        {
                            Logger.LogImportantException(logExcp);
                        }
                    }
                    finally
                    {
                        // Removing the job here, whether it succeeded or failed, is what lets the
                        // next queued job for the same session be picked up. Without this step,
                        // that session would stay blocked forever.
                        if (job != null)
                        {
                            using (new LockWrapper(jobQueue))
                            {
                                runningJobs.Remove(job.JobId);
                            }
                        }
                        // Counts every finished job, including failed ones.
                        Interlocked.Increment(ref processedCount);
                    }
                    totalWait += sw.ElapsedTicks;
                    // Every 10 jobs on a thread, the accumulated time and errors are logged and
                    // reset, so each log line covers only the last 10 jobs of that thread.
                    if (jobsProcessed >= 10)
                    {
                        Logger.LogMessage(
                              cloudMode ? Logger.LogLevel.Informational : Logger.LogLevel.Debug,
                              "FolderSubscriptionLoop thread processed {0} subscription jobs with total wait time of {1}ms. {2} errors.",
                              jobsProcessed, totalWait / TimeSpan.TicksPerMillisecond, errorCount);
                        totalWait = 0;
                        jobsProcessed = 0;
                        errorCount = 0;
                    }
                }
                catch (Exception e)
                {
                    Logger.LogImportantException(e);
                }
            }
        }

        /// <summary>
        /// Returns false and queues nothing when the queue is full. Otherwise it adds the job to
        /// the end of the queue and signals one worker.
        /// </summary>
        public bool SubscribeToFolderChanges(FolderChangeNotifier notifier, INotificationManager notManager, IFolderInfo folder, string sessionId)
        {
            InitializeThreads();
            using (new LockWrapper(jobQueue))
            {
                // The check is strictly greater than, so the queue can reach 10001 jobs before the
                // next call is refused.
                if (this.jobQueue.Count > MAX_JOB_QUEUE_SIZE)
                {
                    Logger.LogMessage(Logger.LogLevel.Important, "FolderChangeSubscriptionQueue reached queue limit");
                    return false;
                }

                jobQueue.Add(new SubscriptionJob()
                {
                    notManager = notManager,
                    notifier = notifier,
                    folder = folder,
                    folderId = folder.Id,
                    sessionId = sessionId,
                    subscription = null,
                    subscribe = true
                });
            }
            enqueueEvent.Set(); // kickstart the processing loop
            return true;
        }

        /// <summary>
        /// Reads subscription.FolderId while building the job, so subscription must be non-null.
        /// </summary>
        public bool UnsubscribeToFolderChanges(FolderChangeNotifier notifier, INotificationManager notManager, INotificationSubscription subscription, string sessionId)
        {
            InitializeThreads();
            using (new LockWrapper(jobQueue))
            {
                if (this.jobQueue.Count > MAX_JOB_QUEUE_SIZE)
                {
                    Logger.LogMessage(Logger.LogLevel.Important, "FolderChangeSubscriptionQueue reached queue limit");
                    return false;
                }

                jobQueue.Add(new SubscriptionJob()
                {
                    notManager = notManager,
                    notifier = notifier,
                    folder = null,
                    folderId = subscription.FolderId,
                    sessionId = sessionId,
                    subscription = subscription,
                    subscribe = false
                });
            }
            enqueueEvent.Set(); // kickstart the processing loop
            return true;
        }

        /// <summary>
        /// Only looks at jobs still waiting in jobQueue. A job a worker has already taken is in
        /// runningJobs and does not count here.
        /// </summary>
        public bool HasPendingSubscribe(int folderId, string sessionId)
        {
            using (new LockWrapper(jobQueue))
            {
                foreach (SubscriptionJob j in jobQueue)
                {
                    if (j.subscribe && j.folderId == folderId && j.sessionId == sessionId)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same rule as HasPendingSubscribe, for unsubscribe jobs.
        /// </summary>
        public bool HasPendingUnsubscribe(int folderId, string sessionId)
        {
            using (new LockWrapper(jobQueue))
            {
                foreach (SubscriptionJob j in jobQueue)
                {
                    if (!j.subscribe && j.folderId == folderId && j.sessionId == sessionId)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Workers see the flag at the top of their next pass, which is at most about 100 ms away
        /// for an idle worker. It also makes InitializeThreads return without starting threads.
        /// </summary>
        public void Exit()
        {
            exit = true;
        }

        /// <summary>
        /// Counts waiting jobs only; jobs being run are not included.
        /// </summary>
        public int QueueLength
        {
            get
            {
                using (new LockWrapper(jobQueue))
                {
                    return jobQueue.Count;
                }
            }
        }

        public int SubscribeCount => subscribeCount;

        public int UnsubscribeCount => unsubscribeCount;

        public int ProcessedCount => processedCount;

        public int ErrorCount => totalErrorCount;
    }
}
