/*
 * Keeps one FolderChangeNotifier per session ID in a static concurrent dictionary, so every
 * service instance shares the same notifiers. Subscribe calls create the session's notifier on
 * first use and pass the folder to it. Unsubscribe calls only reach a notifier that already
 * exists. A static timer runs CleanupCallback, which disposes notifiers that report themselves
 * inactive. When the dictionary grows past a configured size, the callback also disposes notifiers
 * that have been idle too long. RemoveNotifier lets callers drop and dispose a session's notifier
 * directly, and a later subscribe then starts a fresh one.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Activity;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.WebStorage;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Service that manages notifications that are received by WebAccess
    /// </summary>
    public class CloudFolderNotificationService
    {
        /// <summary>
        /// Keyed by session ID, and shared between the timer callback and the instance and static
        /// methods.
        /// </summary>
        static ConcurrentDictionary<string, FolderChangeNotifier> notifiers = new ConcurrentDictionary<string, FolderChangeNotifier>();

        /// <summary>
        /// Static, so a single timer drives CleanupCallback for the whole process; it is created
        /// when the type is first initialized.
        /// </summary>
        static TimerWrapper cleanup = new TimerWrapper(new TimerCallback(CleanupCallback), null, 0, 20000, "CloudFolderNotificationService.CleanupCallback", "");
        static void CleanupCallback(object unused)
        {
            //remove inactive cloud notifiers
            try
            {
                // The keys are collected into a list first, so the dictionary is not changed while
                // it is being enumerated.
                var deadNotifiers = notifiers.Where(pair => !pair.Value.IsActive).Select(pair => pair.Key).ToList();
                foreach (var session in deadNotifiers)
                {
                    FolderChangeNotifier notifier;
                    // TryRemove only succeeds for one caller, so a notifier that RemoveNotifier
                    // removes at the same moment is not disposed twice from here.
                    if (notifiers.TryRemove(session, out notifier))
                    {
                        if (notifier != null)
                            notifier.Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogInformationalException(e);
            }

            // remove notifier with last activity > 60 minutes
            try
            {
                // The defaults are 100 notifiers and 60 minutes when the web config gives no
                // value.
                var notifierCountLimit = WebServerUtil.GetWebConfigInt("FolderChangeNotificationCleanupSizeLimit", 100, Int32.MinValue, Int32.MaxValue);
                var notifierCleanupMaxAge = WebServerUtil.GetWebConfigInt("FolderChangeNotificationCleanupMaxAge", 60, Int32.MinValue, Int32.MaxValue);
                // The age pass only runs above the size limit. For example, with 150 notifiers and
                // the defaults, every notifier whose LastActivity is more than 60 minutes old is
                // removed, even one still marked active; with 80 notifiers, none are.
                if (notifiers.Count > notifierCountLimit)
                {
                    var deadNotifiers = notifiers.Where(pair => DateTime.Now.Subtract(pair.Value.LastActivity).TotalMinutes > notifierCleanupMaxAge).Select(pair => pair.Key).ToList();
                    foreach (var session in deadNotifiers)
                    {
                        FolderChangeNotifier notifier;
                        if (notifiers.TryRemove(session, out notifier))
                        {
                            if (notifier != null)
                                notifier.Dispose();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogInformationalException(e);
            }
        }

        public void SubscribeToFolderChanges(string sessionId, FolderInfo folder)
        {
            //hit the notifier dictionary as little as possible for performance
            var notifier = notifiers.GetOrAdd(sessionId, unused => new FolderChangeNotifier(new NotificationManager(folder.Session), sessionId, StorageCenterHelper.GetLegacyWebStorage(sessionId).GetLongPollMessageQueue()));
            notifier.SubscribeToFolderChanges(sessionId, folder);
        }

        /// <summary>
        /// Does nothing if the session never subscribed or its notifier has already been cleaned
        /// up.
        /// </summary>
        public void UnsubscribeToFolderChanges(string sessionId, FolderInfo folder)
        {
            FolderChangeNotifier notifier;
            if (notifiers.TryGetValue(sessionId, out notifier))
            {
                notifier.UnsubscribeToFolderChanges(sessionId, folder);
            }
        }

        /// <summary>
        /// The notifier is removed from the dictionary and disposed, so a later subscription for
        /// the same session creates a new notifier.
        /// </summary>
        public static void RemoveNotifier(string sessionId)
        {
            FolderChangeNotifier notifier;
            // The dispose is wrapped so that a failing notifier is only logged; it has already
            // left the dictionary either way.
            if (notifiers.TryRemove(sessionId, out notifier))
            {
                try
                {
                    if (notifier != null)
                        notifier.Dispose();
                }
                catch (Exception e)
                {
                    Logger.LogInformationalException(e);
                }
            }
        }
    }
}
