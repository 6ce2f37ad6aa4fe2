using System;
using System.Threading;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// Background work of the web app on the thread pool, named (with its job token and session)
    /// so that a failure is logged with where it came from instead of ending the process.
    /// </summary>
    public class ThreadPoolWrapper
    {
        private readonly WaitCallback m_callback;
        private readonly string m_name;
        private readonly string m_sessionId;

        public ThreadPoolWrapper(WaitCallback callback, string name, Token token, string sessionId, ThreadPoolPriority priority = ThreadPoolPriority.Normal)
        {
            m_callback = callback;
            m_name = name;
            Token = token;
            m_sessionId = sessionId;
        }

        public Token Token { get; private set; }

        public void Start()
        {
            ThreadPool.QueueUserWorkItem(Run);
        }

        private void Run(object state)
        {
            try
            {
                m_callback(state);
            }
            catch (Exception ex)
            {
                Logger.LogMessage(Logger.LogLevel.Important, "Background work {0} (session {1}) failed: {2}", m_name, StringUtil.SafeSessionId(m_sessionId), ex);
            }
        }
    }
}
