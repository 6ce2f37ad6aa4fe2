// Stand-in for the repository client SDK: notices changes under subscribed folders by comparing
// what the store holds under each of them (entries, their names and times) between polls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess.Activity
{
    public class NotificationManager : INotificationManager
    {
        private readonly Session m_session;
        private readonly Dictionary<int, int> m_entryOf = new Dictionary<int, int>();
        private readonly Dictionary<int, string> m_state = new Dictionary<int, string>();
        private readonly Queue<Notification> m_pending = new Queue<Notification>();
        private int m_nextId = 1;

        public NotificationManager(ISession session)
        {
            m_session = Entries.Of(session);
        }

        public ISession Session { get { return m_session; } }
        public bool IsConnected { get; private set; }

        public void Connect()
        {
            IsConnected = m_session.IsConnected;
        }

        public void Disconnect()
        {
            IsConnected = false;
        }

        public void Shutdown()
        {
            lock (m_entryOf)
            {
                m_entryOf.Clear();
                m_state.Clear();
                m_pending.Clear();
            }
            IsConnected = false;
        }

        public NotificationSubscription Subscribe(EntryInfo entry, NotificationSubscriptionScope scope, NotificationActivities activities, NotificationSubscriptionOptions options)
        {
            lock (m_entryOf)
            {
                int id = m_nextId++;
                m_entryOf[id] = entry.Id;
                m_state[id] = StateOf(entry.Id);
                return new NotificationSubscription(id, entry.Id);
            }
        }

        public void Unsubscribe(int subscriptionId)
        {
            lock (m_entryOf)
            {
                m_entryOf.Remove(subscriptionId);
                m_state.Remove(subscriptionId);
            }
        }

        public Notification WaitForNotification(int timeout)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(Math.Max(0, timeout));
            while (true)
            {
                lock (m_entryOf)
                {
                    if (m_pending.Count == 0)
                    {
                        foreach (KeyValuePair<int, int> sub in m_entryOf.ToList())
                        {
                            string state = StateOf(sub.Value);
                            if (state != m_state[sub.Key])
                            {
                                m_state[sub.Key] = state;
                                m_pending.Enqueue(new Notification(sub.Key));
                            }
                        }
                    }
                    if (m_pending.Count > 0)
                        return m_pending.Dequeue();
                }
                if (DateTime.UtcNow >= end)
                    return null;
                Thread.Sleep(200);
            }
        }

        /// <summary>A digest of the subtree under an entry: every entry's id, parent, name and last change.</summary>
        private string StateOf(int entryId)
        {
            return m_session.Store.Read(data =>
            {
                var ids = new HashSet<int> { entryId };
                bool grew = true;
                while (grew)
                {
                    grew = false;
                    foreach (EntryRecord e in data.Entries.Values)
                        if (!ids.Contains(e.Id) && ids.Contains(e.ParentId) && e.Id != e.ParentId)
                        {
                            ids.Add(e.Id);
                            grew = true;
                        }
                }
                return string.Join(";", data.Entries.Values.Where(e => ids.Contains(e.Id))
                    .Select(e => e.Id + "/" + e.ParentId + "/" + e.Name + "/" + e.Modified.Ticks));
            });
        }
    }
}
