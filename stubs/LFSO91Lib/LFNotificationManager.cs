// Stand-in for the repository's older COM API (LFSO91Lib): the LFNotificationManager object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFNotificationManager
    {
        public object MakePair(object p0)
        {
            throw new System.NotSupportedException("LFNotificationManager.MakePair is not kept by the repository store stand-in.");
        }
        public void Connect()
        {
            throw new System.NotSupportedException("LFNotificationManager.Connect is not kept by the repository store stand-in.");
        }
        public void QueueNotifications()
        {
            throw new System.NotSupportedException("LFNotificationManager.QueueNotifications is not kept by the repository store stand-in.");
        }
        public LFNotification WaitGetNotification(int p0)
        {
            throw new System.NotSupportedException("LFNotificationManager.WaitGetNotification is not kept by the repository store stand-in.");
        }
        public void Disconnect()
        {
            throw new System.NotSupportedException("LFNotificationManager.Disconnect is not kept by the repository store stand-in.");
        }
        public void UnsubscribeNotification(int p0)
        {
            throw new System.NotSupportedException("LFNotificationManager.UnsubscribeNotification is not kept by the repository store stand-in.");
        }
        public int SubscribeNotification(Subscription_Type p0, LFEntry p1, Notification_Subscription p2)
        {
            throw new System.NotSupportedException("LFNotificationManager.SubscribeNotification is not kept by the repository store stand-in.");
        }
    }
}
