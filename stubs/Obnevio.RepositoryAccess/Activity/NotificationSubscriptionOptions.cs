// Stand-in for the repository client SDK: options of a subscription.
namespace Obnevio.RepositoryAccess.Activity
{
    public enum NotificationSubscriptionOptions
    {
        None = 0,
    }
}
