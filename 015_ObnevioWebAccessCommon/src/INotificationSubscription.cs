/*
 * Identifies one subscription by its id, its folder id and its repository name.
 */
namespace Obnevio.WebAccess.Common
{
    public interface INotificationSubscription
    {
        int SubscriptionId { get; }
        int FolderId { get; }
        string Repository { get; }
    }
}
