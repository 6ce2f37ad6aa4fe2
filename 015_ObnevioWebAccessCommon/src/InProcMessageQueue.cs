namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// A long-poll queue kept in this process.
    /// </summary>
    public class InProcMessageQueue<MessageType> : IWebStorageQueue<MessageType> where MessageType : Web.Util.LongPollMessage
    {
        internal readonly Web.Util.LongPollMessageQueue longPoll;

        public InProcMessageQueue(Web.Util.LongPollMessageQueue queue)
        {
            longPoll = queue;
        }

        public void SendMessage(MessageType message)
        {
            longPoll.SendMessage(message);
        }
    }
}
