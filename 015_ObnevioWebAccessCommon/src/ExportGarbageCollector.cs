/*
 * Keeps a map of objects, each with an expiry time and an optional callback, and checks it on a
 * timer that fires at once and then every minute. For each expired entry it calls the callback and
 * drops the entry when the callback returns true. `RegisterResource` and the timer share the map
 * under `m_listLock`, but callbacks run outside that lock so registrations are not held up while
 * they run. `Dispose` stops the timer and then runs every remaining callback, expired or not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Obnevio.WebAccess.Common
{
    class ExportGarbageCollector : IDisposable
    {
      private class MapVal
      {
        public readonly DateTime Expiration;
        public readonly Func<Object, bool> Callback;

        public MapVal(DateTime expiration, Func<Object, bool> callback)
        {
          Expiration = expiration;
          Callback = callback;
        }
      }

      private Timer m_cleanupTimer;

      private Dictionary<Object, MapVal> m_resources = new Dictionary<Object, MapVal>();
      private object m_listLock = new Object();

      public ExportGarbageCollector()
      {
        // Start our timer: 1min interval
        m_cleanupTimer = new Timer(TimeCallback, null, 0, 60000); // check for garbage resources every minute
      }

      public void RegisterResource(Object identifier, DateTime expiration, Func<Object, bool> callback)
      {
        lock(m_listLock)
        {
          // The indexer replaces an existing entry, so registering the same key again moves its
          // expiry to the new time.
          m_resources[identifier] = new MapVal(expiration, callback);
        }
      }

      private void TimeCallback(Object unused)
      {
        List<KeyValuePair<Object,MapVal>> expiredNodes;
        lock (m_listLock)
        {
          DateTime now = DateTime.Now;
          // `ToList` copies the expired entries while the lock is held, so the loop below never
          // enumerates the live dictionary.
          expiredNodes = m_resources.Where(entry => entry.Value.Expiration < now).ToList();
        }

        foreach (KeyValuePair<Object, MapVal> expiredEntry in expiredNodes)
        {
          // Entries with no callback, or whose callback throws, keep this true and are removed.
          bool evictableFlag = true;
          if (expiredEntry.Value.Callback != null)
          {
            try
            {
              evictableFlag = expiredEntry.Value.Callback(expiredEntry.Key);
            }
            catch (Exception)
            {
            }
          }

          lock (m_listLock)
          {
            // When the callback returns false, the entry stays with its past expiry and is tried
            // again on the next tick.
            if (evictableFlag)
              m_resources.Remove(expiredEntry.Key);
          }
        }
      }

      public void Dispose()
      {
        m_cleanupTimer.Dispose();
        m_cleanupTimer = null;

        // Evict everything
        Dictionary<Object, MapVal> expiredNodes;
        lock (m_listLock)
        {
          // Swapping in a new map lets the callbacks run without the lock, while new registrations
          // go to the fresh map.
          expiredNodes = m_resources;
          m_resources = new Dictionary<Object, MapVal>();
        }

        foreach (KeyValuePair<Object, MapVal> expiredEntry in expiredNodes)
        {
          try
          {
            expiredEntry.Value.Callback(expiredEntry.Key);
          }
          catch (Exception)
          {
          }
        }
      }
    }
}
