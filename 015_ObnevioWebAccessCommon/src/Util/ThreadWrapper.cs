using System;
using System.Threading;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// Background work of the web app on a thread of its own, named, with failures logged.
    /// </summary>
    public class ThreadWrapper
    {
        private readonly Thread m_thread;
        private readonly ParameterizedThreadStart m_callback;
        private readonly string m_name;
        private readonly string m_sessionId;

        public ThreadWrapper(ParameterizedThreadStart callback, string name, string sessionId = "")
        {
            m_callback = callback;
            m_name = name;
            m_sessionId = sessionId;
            m_thread = new Thread(Run) { IsBackground = true, Name = name };
        }

        public void Start()
        {
            m_thread.Start();
        }

        private void Run(object state)
        {
            try
            {
                m_callback(state);
            }
            catch (Exception ex)
            {
                Logger.LogMessage(Logger.LogLevel.Important, "Thread {0} (session {1}) failed: {2}", m_name, StringUtil.SafeSessionId(m_sessionId), ex);
            }
        }
    }
}
