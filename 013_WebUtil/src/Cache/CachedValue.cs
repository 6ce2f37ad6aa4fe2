using System;
using System.Threading;

namespace Web.Util.Cache
{
    /// <summary>
    /// Keeps a copy of a value in memory for caching,
    /// and deletes that copy after a certain amount of time.
    /// </summary>
    public class CachedValue<T> : IDisposable where T : class
    {
        /// <summary>
        /// One timer per instance; each write restarts it, so expiry counts from the latest set.
        /// </summary>
        private readonly Timer m_timer;
        private volatile T m_value;
        readonly int m_cacheLengthMs;

        /// <summary>
        /// Creates a new cached value that expires in a set amount of time.
        /// </summary>
        /// <param name="cacheLengthMs">Time to keep values in memory.</param>
        public CachedValue(int cacheLengthMs)
        {
            m_cacheLengthMs = cacheLengthMs;
            // The timer starts disabled until the first value is set.
            m_timer = new Timer(Invalidate);
        }

        /// <summary>
        /// Gets or sets the cached value.
        /// </summary>
        public T Value
        {
            get
            {
                return m_value;
            }

            set
            {
                // Start the cache countdown.
                m_timer.Change(m_cacheLengthMs, Timeout.Infinite);
                // Setting null still restarts the countdown.
                m_value = value;
            }
        }

        /// <summary>
        /// Called by the internal timer when the cache is expired.
        /// </summary>
        /// <param name="unused">Unused.</param>
        private void Invalidate(object unused)
        {
            // Runs on a thread-pool thread; volatile on the field makes the cleared value visible
            // to readers.
            m_value = null;
        }

        /// <summary>
        /// Releases this instance's <see cref="Timer"/>.
        /// </summary>
        public void Dispose()
        {
            m_timer.Dispose();
        }
    }
}
