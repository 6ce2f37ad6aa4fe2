// Stand-in for the repository client SDK: a cutoff criterion (cutoff instruction): when record folders and records become eligible for cutoff.
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess.Records
{
    public class CutoffCriterionInfo : ICutoffCriterionInfo
    {
        private Session m_session;
        private bool m_deleted;
        private readonly List<int> m_events = new List<int>();

        public CutoffCriterionInfo()
        {
            Description = "";
        }

        public CutoffCriterionInfo(ISession session) : this()
        {
            m_session = Entries.Of(session);
        }

        internal CutoffCriterionInfo(RmCutoffRecord r, Session session)
        {
            m_session = session;
            Load(r);
        }

        private void Load(RmCutoffRecord r)
        {
            Id = r.Id;
            Name = r.Name;
            Description = r.Description;
            RetentionType = (RetentionType)r.Type;
            Interval = r.Interval;
            CalendarCycleId = r.CycleId;
            m_events.Clear();
            m_events.AddRange(r.EventIds);
            IsEligibleByAnyEvent = r.AnyEvent;
            TriggerLinkTypeId = r.LinkTypeId;
            TriggerAction = (RetentionTriggerAction)r.TriggerAction;
            TriggerLocationId = r.TriggerLocationId;
        }

        public int Id { get; private set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public RetentionType RetentionType { get; set; }
        public int Interval { get; set; }
        public int CalendarCycleId { get; set; }
        public bool IsEligibleByAnyEvent { get; set; }
        public int TriggerLinkTypeId { get; set; }
        public RetentionTriggerAction TriggerAction { get; set; }
        public int TriggerLocationId { get; set; }
        public int[] EventIds { get { return m_events.ToArray(); } }
        public int EventCount { get { return m_events.Count; } }
        public bool IsComplete { get { return true; } }

        public void ClearEvents()
        {
            m_events.Clear();
        }

        public void AddEvent(int eventId)
        {
            if (!m_events.Contains(eventId))
                m_events.Add(eventId);
        }

        public void Refresh()
        {
            if (Id > 0)
                m_session.Store.Read(data => { Load(RecordRules.Find(data.RmCutoffs, r => r.Id == Id, "Cutoff criterion " + Id)); return 0; });
        }

        /// <summary>Marks the criterion for deletion at Save.</summary>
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
                    if (data.RmEntries.Values.Any(p => p.CutoffCriterionId == Id))
                        throw new ObnevioRepositoryException("Cutoff criterion " + Name + " is in use.", 9044);
                    data.RmCutoffs.RemoveAll(r => r.Id == Id);
                    return Id;
                }
                if (string.IsNullOrWhiteSpace(Name))
                    throw new ObnevioRepositoryException("A cutoff criterion needs a name.", 11);
                if (data.RmCutoffs.Any(r => r.Id != Id && string.Equals(r.Name, Name, StringComparison.OrdinalIgnoreCase)))
                    throw new ObjectExistsException("A cutoff criterion named " + Name + " already exists.");
                bool events = RetentionType == RetentionType.Event || RetentionType == RetentionType.TimeAndEvent || RetentionType == RetentionType.IntervalAndEvent;
                if (events && m_events.Count == 0)
                    throw new ObnevioRepositoryException("A cutoff criterion of type " + RetentionType + " needs an event.", 9045);
                foreach (int e in m_events)
                    RecordRules.Find(data.RmEvents, r => r.Id == e, "Event " + e);
                if ((RetentionType == RetentionType.Time || RetentionType == RetentionType.TimeAndEvent))
                    RecordRules.Find(data.RmCycles, r => r.Id == CalendarCycleId, "Calendar cycle " + CalendarCycleId);
                RmCutoffRecord rec = data.RmCutoffs.FirstOrDefault(r => r.Id == Id && Id > 0);
                if (rec == null)
                    data.RmCutoffs.Add(rec = new RmCutoffRecord { Id = RecordRules.NextId(data.RmCutoffs, r => r.Id) });
                rec.Name = Name;
                rec.Description = Description ?? "";
                rec.Type = (int)RetentionType;
                rec.Interval = Interval;
                rec.CycleId = CalendarCycleId;
                rec.EventIds = events ? new List<int>(m_events) : new List<int>();
                rec.AnyEvent = IsEligibleByAnyEvent;
                rec.LinkTypeId = TriggerLinkTypeId;
                rec.TriggerAction = (int)TriggerAction;
                rec.TriggerLocationId = TriggerLocationId;
                return rec.Id;
            });
        }
    }
}
