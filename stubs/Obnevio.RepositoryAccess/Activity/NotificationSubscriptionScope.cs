// Stand-in for the repository client SDK: what changes under a subscribed entry are reported.
namespace Obnevio.RepositoryAccess.Activity
{
    public enum NotificationSubscriptionScope
    {
        Entry,
        Contents,
        DescendentsContentsAndProperties,
    }
}
