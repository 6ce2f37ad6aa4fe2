// Stand-in for the repository client SDK: the change notifications of one session.
namespace Obnevio.RepositoryAccess.Activity
{
    public interface INotificationManager
    {
        ISession Session { get; }
        bool IsConnected { get; }
        void Connect();
        void Disconnect();
        void Shutdown();
        NotificationSubscription Subscribe(EntryInfo entry, NotificationSubscriptionScope scope, NotificationActivities activities, NotificationSubscriptionOptions options);
        void Unsubscribe(int subscriptionId);
        /// <summary>The next notification, waiting at most timeout milliseconds; null when there is none.</summary>
        Notification WaitForNotification(int timeout);
    }
}
