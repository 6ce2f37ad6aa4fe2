using System;
using System.Collections.Generic;
using System.Linq;

namespace Web.Util.Cache
{
    /// <summary>
    /// Wrap a dictionary so that it is a cache at the same time.
    /// </summary>
    /// <typeparam name="K">Key type</typeparam>
    /// <typeparam name="V">Value type</typeparam>
    public class ComputationCache<K, V>
    {
        /// <summary>
        /// The wrapped dictionary is only touched under m_lock here; outside access to it bypasses
        /// that lock.
        /// </summary>
        private IDictionary<K, V> m_dict;
        private IDictionary<K, Future<V>> m_pending = new Dictionary<K, Future<V>>();
        private object m_lock = new object();

        public ComputationCache(IDictionary<K,V> dict)
        {
            m_dict = dict;
        }
        /// <summary>
        /// Concurrent callers for the same key share one computation; only the thread that queued
        /// it starts it.
        /// </summary>
        public V QueryCache(K key, Func<K, V> computation) // compute the value
        {
            Future<V> task;
            bool does_work = false; // true if this thread is responsible for producing the value

            lock (m_lock)
            {
                if (!m_pending.TryGetValue(key, out task)) // if this task has already been cached or is currently running
                {
                    V val;
                    if (m_dict.TryGetValue(key, out val)) // return cached value
                        return val;

                    // Queued inside the lock so a second caller finds the pending entry instead of
                    // starting another run.
                    m_pending[key] = task = new Future<V>(() => computation.Invoke(key)); // queue the computation
                    does_work = true;
                }
            }

            if (does_work)
            {
                // Handlers are attached before Begin so a fast completion is not missed.
                task.OnError += GetFailureHandler(key);
                task.OnComplete += GetSuccessHandler(key);
                task.Begin();
            }

            // Waiters on a failed computation get whatever Future.Result yields; the key is then
            // dropped so a later call computes again.
            return task.Result;
        }

        private Action<V> GetSuccessHandler(K key)
        {
            return result =>
            {
                lock (m_lock)
                {
                    // The result moves to the dictionary and leaves pending in one locked step, so
                    // lookups never miss it in between.
                    m_dict[key] = result;
                    m_pending.Remove(key);
                }
            };
        }

        private Action<Exception> GetFailureHandler(K key)
        {
            return ex =>
            {
                lock (m_lock)
                {
                    m_pending.Remove(key);
                    /* let the computation be requeued */
                }
            };
        }

        public bool TryGetValue(K key, out V val)
        {
            Future<V> task;
            lock (m_lock)
            {
                if (!m_pending.TryGetValue(key, out task))
                    return m_dict.TryGetValue(key, out val);
            }

            // Waiting on a pending result happens outside the lock so other keys stay usable.
            val = task.Result;
            return true;
        }

        /// <summary>
        /// Get the first (maybe pending) key that matches the predicate
        /// </summary>
        public bool TryGetFirstKey(Func<K, bool> predicate, out K key)
        {
            lock (m_lock)
            {
                // Completed keys are checked before pending ones; the predicate runs while holding
                // the lock.
                foreach (var k in m_dict.Keys.Concat(m_pending.Keys))
                    if (predicate(k))
                    {
                        key = k;
                        return true;
                    }
            }

            key = default(K);
            return false;
        }

        public bool Remove(K key)
        {
            lock (m_lock)
            {
                if (m_dict.Remove(key))
                    return true;
                // Removing a pending key does not stop its computation; its completion will still
                // add the result.
                return m_pending.Remove(key);
            }
        }

        public void Clear()
        {
            lock (m_lock)
            {
                m_dict.Clear();
                m_pending.Clear();
            }
        }
    }
}
