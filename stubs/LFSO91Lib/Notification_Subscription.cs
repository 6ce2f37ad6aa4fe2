// Stand-in for the repository's older COM API (LFSO91Lib): the Notification_Subscription constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Notification_Subscription
    {
        SubscriptionAddEntry = 0,
        SubscriptionModifyAttachmentData = 1,
        SubscriptionModifyEntryName = 2,
        SubscriptionRemoveEntry = 3,
    }
}
