/*
 * Declares a queue of folder change subscribe and unsubscribe requests. Pending requests are
 * checked by folder id and session id. It has counters for queue length, subscribes, unsubscribes,
 * errors and processed items, and an Exit call.
 */
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Activity;

namespace Obnevio.WebAccess.Common
{
    public interface IFolderChangeSubscriptionQueue
    {
        bool SubscribeToFolderChanges(
            FolderChangeNotifier notifier, INotificationManager notManager, IFolderInfo folder, 
            string sessionId);

        /// <summary>
        /// Unsubscribing takes the existing subscription object, while subscribing takes the
        /// folder.
        /// </summary>
        bool UnsubscribeToFolderChanges(
            FolderChangeNotifier notifier, INotificationManager notManager,
            INotificationSubscription subscription, string sessionId);

        bool HasPendingSubscribe(int folderId, string sessionId);
        bool HasPendingUnsubscribe(int folderId, string sessionId);

        void Exit();

        int QueueLength { get; }
        int SubscribeCount { get; }
        int UnsubscribeCount { get; }
        int ErrorCount { get; }
        int ProcessedCount { get; }
    }
}
