namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// A session's queue of messages for the browser's long poll.
    /// </summary>
    public interface IWebStorageQueue<MessageType>
    {
        void SendMessage(MessageType message);
    }
}
