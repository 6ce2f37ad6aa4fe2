// Stand-in for the repository client SDK: a records management event (such as "Case closed") that cutoff criteria and schedules wait for.
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess.Records
{
    public class EventInfo : IEventInfo
    {
        private Session m_session;
        private bool m_deleted;

        public EventInfo()
        {
            Description = "";
        }

        public EventInfo(ISession session) : this()
        {
            m_session = Entries.Of(session);
        }

        internal EventInfo(RmEventRecord r, Session session)
        {
            m_session = session;
            Id = r.Id;
            Name = r.Name;
            Description = r.Description;
        }

        public int Id { get; private set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsComplete { get { return true; } }

        public void Refresh(bool requeryForErrors)
        {
            if (Id > 0)
                m_session.Store.Read(data => { Load(RecordRules.Find(data.RmEvents, r => r.Id == Id, "Event " + Id)); return 0; });
        }

        private void Load(RmEventRecord r)
        {
            Name = r.Name;
            Description = r.Description;
        }

        /// <summary>Marks the event for deletion at Save.</summary>
        public void Delete()
        {
            m_deleted = true;
        }

        public void Save()
        {
            Id = Save(m_session);
        }

        internal int Save(Session session)
        {
            m_session = session;
            return session.Store.Write(data =>
            {
                RecordRules.DemandManage(data, session);
                if (m_deleted)
                {
                    if (data.RmCutoffs.Any(c => c.EventIds.Contains(Id)) || data.RmSchedules.Any(s => s.AltEventId == Id))
                        throw new ObnevioRepositoryException("Event " + Name + " is in use.", 9044);
                    data.RmEvents.RemoveAll(r => r.Id == Id);
                    return Id;
                }
                if (string.IsNullOrWhiteSpace(Name))
                    throw new ObnevioRepositoryException("An event needs a name.", 11);
                if (data.RmEvents.Any(r => r.Id != Id && string.Equals(r.Name, Name, System.StringComparison.OrdinalIgnoreCase)))
                    throw new ObjectExistsException("An event named " + Name + " already exists.");
                RmEventRecord rec = data.RmEvents.FirstOrDefault(r => r.Id == Id && Id > 0);
                if (rec == null)
                    data.RmEvents.Add(rec = new RmEventRecord { Id = RecordRules.NextId(data.RmEvents, r => r.Id) });
                rec.Name = Name;
                rec.Description = Description ?? "";
                return rec.Id;
            });
        }
    }
}
