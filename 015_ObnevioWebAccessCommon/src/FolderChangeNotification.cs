/*
 * Polls the registered notification managers every 15 seconds and forwards each pending folder
 * change as a message to that session's long-poll queue. Sessions register a manager and queue
 * pair under their session id and unregister by id, both under the writer lock. The timer callback
 * copies the pairs under the reader lock, then drains each manager outside the lock, so
 * registration does not wait on polling. Exceptions from one manager or from the whole callback
 * are swallowed, so the timer keeps running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LFSO91Lib;
using Web.Util;

namespace Obnevio.WebAccess.Common
{
    // This class processes folder change notification for the folder queue.
    public class FolderChangeNotification:IDisposable
    {
        Timer m_timer;
        System.Threading.ReaderWriterLockSlim m_lock = new ReaderWriterLockSlim();

        Dictionary<String, Pair<LFNotificationManager, LongPollMessageQueue>> m_dict = new Dictionary<String, Pair<LFNotificationManager, LongPollMessageQueue>>();

        public FolderChangeNotification()
        {
            // Due time 0 runs the first poll at once, then every 15000 ms.
            m_timer = new Timer((unused) =>
                {
                    try
                    {
                        TimerCallback();
                    }
                    catch { }
                }, null, 0, 15 * 1000);
        }

        // this is the queue we send folder change notification message to.
        public void RegisterForNotifications(String sessionId, LFNotificationManager man, LongPollMessageQueue queue)
        {
            using (Lock.GetWriterLock(m_lock))
            {
                // Registering an id again replaces its earlier pair.
                m_dict[sessionId] = man.MakePair<LFNotificationManager, LongPollMessageQueue>(queue);
            }
        }

        public void UnregisterNotifications(String sessionId)
        {
            using (Lock.GetWriterLock(m_lock))
            {
                // Iterates a copied key list, so removing a key does not change the collection
                // being enumerated.
                foreach (var key in m_dict.Keys.ToList())
                {
                    if (key == sessionId) m_dict.Remove(key);
                }
            }
        }

        private void TimerCallback()
        {
            List<Pair<LFNotificationManager, LongPollMessageQueue>> list;
            using (Lock.GetReaderLock(m_lock))
            {
                list = m_dict.Values.ToList();
            }

            foreach (var man in list)
            {
                try
                {
                    // Drains every waiting notification in one tick, sending one message keyed
                    // "FolderNotification" for each.
                    while (man.First.WaitGetNotification(0) != null)
                    {
                        var notification = new FolderNotification();

                        man.Second.SendMessage(new LongPollMessage { Key = "FolderNotification", Message = notification });
                    }
                }catch
                {
                }
            }
        }

        public void Dispose()
        {
            m_timer.Dispose();
        }
    }
}
