// Stand-in for the repository client SDK: a calendar cycle (review cycle or cutoff period): the months of the year, or days of the week, at which it comes round.
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess.Records
{
    public class CalendarCycleInfo : ICalendarCycleInfo
    {
        private Session m_session;
        private bool m_deleted;
        private readonly List<CalendarCycleItem> m_items = new List<CalendarCycleItem>();

        public CalendarCycleInfo()
        {
            Description = "";
        }

        public CalendarCycleInfo(ISession session) : this()
        {
            m_session = Entries.Of(session);
        }

        internal CalendarCycleInfo(RmCycleRecord r, Session session)
        {
            m_session = session;
            Load(r);
        }

        private void Load(RmCycleRecord r)
        {
            Id = r.Id;
            Code = r.Code;
            Description = r.Description;
            CalendarCycleType = (CalendarCycleType)r.Type;
            m_items.Clear();
            m_items.AddRange(r.Items.Select(i => new CalendarCycleItem(i.Key, i.Value)));
        }

        public int Id { get; private set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public CalendarCycleType CalendarCycleType { get; set; }
        public bool IsComplete { get { return true; } }
        public int ItemCount { get { return m_items.Count; } }
        public CalendarCycleItem this[int index] { get { return m_items[index]; } }

        public void ClearItems()
        {
            m_items.Clear();
        }

        public void Add(MonthOfYear month, string description)
        {
            m_items.Add(new CalendarCycleItem((int)month, description ?? ""));
        }

        public void Add(DayOfWeek day, string description)
        {
            m_items.Add(new CalendarCycleItem((int)day, description ?? ""));
        }

        public void Refresh(bool requeryForErrors)
        {
            if (Id > 0)
                m_session.Store.Read(data => { Load(RecordRules.Find(data.RmCycles, r => r.Id == Id, "Calendar cycle " + Id)); return 0; });
        }

        /// <summary>Marks the cycle for deletion at Save.</summary>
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
                    if (data.RmCutoffs.Any(c => c.CycleId == Id) || data.RmEntries.Values.Any(p => p.ReviewCycleId == Id))
                        throw new ObnevioRepositoryException("Calendar cycle " + Code + " is in use.", 9044);
                    data.RmCycles.RemoveAll(r => r.Id == Id);
                    return Id;
                }
                if (string.IsNullOrWhiteSpace(Code))
                    throw new ObnevioRepositoryException("A calendar cycle needs a code.", 11);
                if (data.RmCycles.Any(r => r.Id != Id && string.Equals(r.Code, Code, StringComparison.OrdinalIgnoreCase)))
                    throw new ObjectExistsException("A calendar cycle coded " + Code + " already exists.");
                RmCycleRecord rec = data.RmCycles.FirstOrDefault(r => r.Id == Id && Id > 0);
                if (rec == null)
                    data.RmCycles.Add(rec = new RmCycleRecord { Id = RecordRules.NextId(data.RmCycles, r => r.Id) });
                rec.Code = Code;
                rec.Description = Description ?? "";
                rec.Type = (int)CalendarCycleType;
                rec.Items = m_items.Select(i => new KeyValuePair<int, string>(i.Ordinal, i.Description)).ToList();
                return rec.Id;
            });
        }
    }
}
