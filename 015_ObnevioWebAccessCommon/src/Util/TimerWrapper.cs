using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// A named timer of the web app. Its callback's exceptions are logged instead of ending the
    /// process, and DisposeAll stops every timer still running when the application ends.
    /// </summary>
    public class TimerWrapper : IDisposable
    {
        private static readonly ConcurrentDictionary<TimerWrapper, byte> s_timers = new ConcurrentDictionary<TimerWrapper, byte>();

        private readonly TimerCallback m_callback;
        private readonly string m_name;
        private readonly string m_repositoryName;

        public TimerWrapper(TimerCallback callback, object state, int dueTime, int period, string name, string repositoryName = "")
            : this(callback, name, repositoryName)
        {
            Timer = new Timer(Run, state, dueTime, period);
        }

        public TimerWrapper(TimerCallback callback, object state, long dueTime, long period, string name, string repositoryName = "")
            : this(callback, name, repositoryName)
        {
            Timer = new Timer(Run, state, dueTime, period);
        }

        public TimerWrapper(TimerCallback callback, object state, TimeSpan dueTime, TimeSpan period, string name, string repositoryName = "")
            : this(callback, name, repositoryName)
        {
            Timer = new Timer(Run, state, dueTime, period);
        }

        private TimerWrapper(TimerCallback callback, string name, string repositoryName)
        {
            m_callback = callback;
            m_name = name;
            m_repositoryName = repositoryName;
            s_timers[this] = 0;
        }

        /// <summary>The underlying timer, for Change.</summary>
        public Timer Timer { get; private set; }

        private void Run(object state)
        {
            try
            {
                m_callback(state);
            }
            catch (Exception ex)
            {
                Logger.LogMessage(Logger.LogLevel.Important, "Timer {0} ({1}) failed: {2}", m_name, m_repositoryName, ex);
            }
        }

        public void Dispose()
        {
            byte unused;
            s_timers.TryRemove(this, out unused);
            Timer.Dispose();
        }

        /// <summary>Stops every timer that has not been disposed.</summary>
        public static void DisposeAll()
        {
            foreach (TimerWrapper timer in s_timers.Keys)
            {
                timer.Dispose();
            }
        }
    }
}
