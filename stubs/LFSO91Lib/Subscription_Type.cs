// Stand-in for the repository's older COM API (LFSO91Lib): the Subscription_Type constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Subscription_Type
    {
        SubscriptionEntry = 0,
        SubscriptionFolder = 1,
    }
}
