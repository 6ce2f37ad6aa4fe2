using System.Collections.Concurrent;

namespace Web.Util
{
    /// <summary>
    /// The messages waiting for one session's long poll, oldest first.
    /// </summary>
    public class LongPollMessageQueue
    {
        private readonly ConcurrentQueue<LongPollMessage> m_messages = new ConcurrentQueue<LongPollMessage>();

        public void SendMessage(LongPollMessage message)
        {
            m_messages.Enqueue(message);
        }
    }
}
