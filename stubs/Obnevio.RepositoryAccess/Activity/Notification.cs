// Stand-in for the repository client SDK: a change seen by a subscription.
namespace Obnevio.RepositoryAccess.Activity
{
    public class Notification
    {
        internal Notification(int subscriptionId)
        {
            SubscriptionId = subscriptionId;
        }

        public int SubscriptionId { get; private set; }
    }
}
