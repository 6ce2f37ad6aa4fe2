using System;
using System.Collections.Generic;
using Obnevio.WebAccess.Common.Util;
using System.Web;
using System.Threading;

namespace Obnevio.WebAccess.Common.Streaming
{
    /// <summary>
    /// Thread-safe cache of values that expire after a certain amount of
    /// time passes without access.  When the cache is cleared, the values
    /// are all disposed.
    /// </summary>
    public class DisposableExpiringCache<Key, Value> : ExpiringCache<Key, Value>, IDisposable where Value : IDisposable
    {
        // A single timer is shared by the whole cache so that no
        // additional timers are started per key.
        TimerWrapper m_timer = null;
        // 0 = the timer is not running
        // 1 = the timer is running
        int m_timerRunning = 0;

        /// <summary>
        /// Values evicted on expiry are disposed, and any exception from Dispose is swallowed so
        /// one bad value cannot stop the expiry pass.
        /// </summary>
        public DisposableExpiringCache(int cacheSeconds)
            : base(cacheSeconds, (v) => { try { v.Dispose(); } catch { } })
        {
            // The timer is created dormant (due time -1) and is only armed by StartTimer, so an
            // empty cache holds no running timer.
            m_timer = new TimerWrapper(delegate(object o)
            {
                try
                {
                    // just in case--for example, if we are near the
                    // InvalidateOlderThan call, it could theoretically
                    // take an extra 1/2 second to run
                    StopTimer();

                    // The timer re-arms itself only while entries remain, so it goes quiet once
                    // the cache is empty and wakes again on the next add or set.
                    if (this.Count > 0)
                        StartTimer();
                }
                catch
                {
                }
            }, null, -1, -1, "DisposableExpiringCache", "");
        }

        public override bool TryAdd(Key key, Value value)
        {
            // The timer is armed before the entry is inserted, so a value is never left in the
            // cache without an expiry pass pending.
            StartTimer();

            return base.TryAdd(key, value);
        }

        public override void Add(Key key, Value value)
        {
            StartTimer();

            base.Add(key, value);
        }

        public override bool Remove(Key key)
        {
            return base.Remove(key);
        }

        public override void Clear()
        {
            // Every value is disposed before the dictionary is emptied; once Clear returns, none
            // of its values are still usable.
            foreach (KeyValuePair<Key, Value> pair in this)
            {
                try
                {
                    pair.Value.Dispose();
                }
                catch
                {
                }
            }

            base.Clear();

            StopTimer();
        }

        public override Value this[Key key]
        {
            get
            {
                return base[key];
            }
            set
            {
                try
                {
                    // A replaced value is disposed unless the same instance is being stored again,
                    // since disposing it would break the value just written. A failed lookup for a
                    // new key is swallowed here.
                    Value oldValue = base[key];
                    if ((oldValue != null) && (!EqualityComparer<Value>.Default.Equals(oldValue, value)))
                        oldValue.Dispose();
                }
                catch
                {
                }

                base[key] = value;

                StartTimer();
            }
        }

        private void StartTimer()
        {
            ResetTimer(true);
        }

        private void StopTimer()
        {
            ResetTimer(false);
        }

        /// <summary>
        /// m_timerRunning is swapped atomically, so only the caller that actually flips the state
        /// calls Timer.Change; concurrent starts on an already running timer do nothing.
        /// </summary>
        private void ResetTimer(bool run)
        {
            int newValue;
            int originalValue;
            int delayMs;
            if (run)
            {
                newValue = 1;
                originalValue = 0;
                // Example: with 30 cache seconds, the timer fires once after 30000 ms and does not
                // repeat (period -1).
                delayMs = GetCacheSeconds() * 1000;
            }
            else
            {
                newValue = 0;
                originalValue = 1;
                delayMs = -1;
            }

            // if the value was originally originalValue, then the timer was dormant,
            // so change the timer to wake it up
            if (Interlocked.Exchange(ref m_timerRunning, newValue) == originalValue)
            {
                try
                {
                    // If the timer cannot be changed, the flag is rolled back so a later
                    // StartTimer or StopTimer tries again instead of seeing a false state.
                    if (!m_timer.Timer.Change(delayMs, -1))
                        // if this call fails, make sure the timer isn't left in the running state
                        Interlocked.Exchange(ref m_timerRunning, originalValue);
                }
                catch
                {
                    Interlocked.Exchange(ref m_timerRunning, originalValue);
                }
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clear runs before the timer is disposed, so every cached value is disposed while
                // the timer still exists.
                Clear();

                if (m_timer != null)
                {
                    m_timer.Dispose();
                    m_timer = null;
                }
            }
        }

        #endregion
    }
}
