// Stand-in for the repository client SDK: a disposition (retention) schedule: how long records are kept, where they are transferred and what happens to them at the end.
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess.Records
{
    public class DispositionScheduleInfo : IDispositionScheduleInfo
    {
        private Session m_session;
        private bool m_deleted;
        private readonly List<TransferInfo> m_transfers = new List<TransferInfo>();

        public DispositionScheduleInfo()
        {
            Description = "";
            FinalDisposition = DispositionType.Destroy;
            DispositionAction = RetentionInstructions.Destroy;
        }

        public DispositionScheduleInfo(ISession session) : this()
        {
            m_session = Entries.Of(session);
        }

        internal DispositionScheduleInfo(RmScheduleRecord r, Session session)
        {
            m_session = session;
            Load(r);
        }

        private void Load(RmScheduleRecord r)
        {
            Id = r.Id;
            Name = r.Name;
            Description = r.Description;
            RetentionMonths = r.RetentionMonths;
            FinalDisposition = (DispositionType)r.FinalDisposition;
            DispositionAction = (RetentionInstructions)r.DispositionAction;
            FinalLocationId = r.FinalLocationId;
            AlternateScheduleTriggerEventId = r.AltEventId;
            AlternateScheduleId = r.AltScheduleId;
            m_transfers.Clear();
            m_transfers.AddRange(RecordRules.Transfers(r).Select(t => new TransferInfo(t.Id, t.Index, t.LocationId, t.RetentionMonths, (RetentionInstructions)t.Instructions, t.Description)));
        }

        public int Id { get; private set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int RetentionMonths { get; set; }
        public DispositionType FinalDisposition { get; private set; }
        public RetentionInstructions DispositionAction { get; private set; }
        public int FinalLocationId { get; private set; }
        public bool HasAlternateSchedule { get { return AlternateScheduleId > 0; } }
        public int AlternateScheduleId { get; private set; }
        public int AlternateScheduleTriggerEventId { get; private set; }
        public int TransferCount { get { return m_transfers.Count; } }
        public IList<TransferInfo> Transfers { get { return m_transfers.AsReadOnly(); } }
        public bool IsComplete { get { return true; } }

        /// <summary>The transfer at the index, from 1.</summary>
        public TransferInfo GetTransfer(int index)
        {
            if (index < 1 || index > m_transfers.Count)
                throw new ObjectNotFoundException("Transfer " + index + " of schedule " + Name + " not found.");
            return m_transfers[index - 1];
        }

        public void ClearTransfers()
        {
            m_transfers.Clear();
        }

        /// <summary>Puts a transfer at the index (from 1); the ones from there on move down.</summary>
        public void InsertTransfer(int index, int locationId, int retentionMonths, RetentionInstructions instructions, string description)
        {
            index = Math.Max(1, Math.Min(index, m_transfers.Count + 1));
            m_transfers.Insert(index - 1, new TransferInfo(0, index, locationId, retentionMonths, instructions, description));
            for (int i = 0; i < m_transfers.Count; i++)
                m_transfers[i].Index = i + 1;
        }

        public void AddTransfer(int locationId, int retentionMonths, RetentionInstructions instructions, string description)
        {
            InsertTransfer(m_transfers.Count + 1, locationId, retentionMonths, instructions, description);
        }

        public void SetFinalDisposition(DispositionType disposition, RetentionInstructions action)
        {
            SetFinalDisposition(disposition, action, 0);
        }

        public void SetFinalDisposition(DispositionType disposition, RetentionInstructions action, int locationId)
        {
            FinalDisposition = disposition;
            DispositionAction = action;
            FinalLocationId = locationId;
        }

        /// <summary>The schedule that applies instead once the event happens; 0 and 0 remove it.</summary>
        public void SetAlternateSchedule(int eventId, int scheduleId)
        {
            AlternateScheduleTriggerEventId = eventId;
            AlternateScheduleId = scheduleId;
        }

        public void Refresh(bool requeryForErrors)
        {
            if (Id > 0)
                m_session.Store.Read(data => { Load(RecordRules.Find(data.RmSchedules, r => r.Id == Id, "Disposition schedule " + Id)); return 0; });
        }

        /// <summary>Marks the schedule for deletion at Save.</summary>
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
                    if (data.RmEntries.Values.Any(p => p.DispositionScheduleId == Id) || data.RmSchedules.Any(s => s.AltScheduleId == Id))
                        throw new ObnevioRepositoryException("Disposition schedule " + Name + " is in use.", 9044);
                    data.RmSchedules.RemoveAll(r => r.Id == Id);
                    return Id;
                }
                if (string.IsNullOrWhiteSpace(Name))
                    throw new ObnevioRepositoryException("A disposition schedule needs a name.", 11);
                if (data.RmSchedules.Any(r => r.Id != Id && string.Equals(r.Name, Name, StringComparison.OrdinalIgnoreCase)))
                    throw new ObjectExistsException("A disposition schedule named " + Name + " already exists.");
                if (RetentionMonths < 0 || m_transfers.Any(t => t.RetentionMonths < 0))
                    throw new ObnevioRepositoryException("A retention period cannot be negative.", 9046);
                var locations = RecordRules.Locations(data);
                foreach (TransferInfo t in m_transfers)
                    RecordRules.Find(locations, l => l.Id == t.LocationId, "Location " + t.LocationId);
                if (FinalDisposition == DispositionType.Accession)
                    RecordRules.Find(locations, l => l.Id == FinalLocationId, "Location " + FinalLocationId);
                if (AlternateScheduleId > 0)
                {
                    if (AlternateScheduleId == Id)
                        throw new ObnevioRepositoryException("A schedule cannot be its own alternate schedule.", 9047);
                    RecordRules.Find(data.RmSchedules, r => r.Id == AlternateScheduleId, "Disposition schedule " + AlternateScheduleId);
                    RecordRules.Find(data.RmEvents, r => r.Id == AlternateScheduleTriggerEventId, "Event " + AlternateScheduleTriggerEventId);
                }
                RmScheduleRecord rec = data.RmSchedules.FirstOrDefault(r => r.Id == Id && Id > 0);
                if (rec == null)
                    data.RmSchedules.Add(rec = new RmScheduleRecord { Id = RecordRules.NextId(data.RmSchedules, r => r.Id) });
                int nextTransferId = data.RmSchedules.SelectMany(s => s.Transfers).Select(t => t.Id).DefaultIfEmpty(0).Max() + 1;
                rec.Name = Name;
                rec.Description = Description ?? "";
                rec.RetentionMonths = RetentionMonths;
                rec.FinalDisposition = (int)FinalDisposition;
                rec.DispositionAction = (int)DispositionAction;
                rec.FinalLocationId = FinalLocationId;
                rec.AltEventId = AlternateScheduleId > 0 ? AlternateScheduleTriggerEventId : 0;
                rec.AltScheduleId = AlternateScheduleId;
                rec.Transfers = m_transfers.Select(t => new RmTransferRecord
                {
                    Id = t.Id > 0 ? t.Id : nextTransferId++,
                    Index = t.Index,
                    LocationId = t.LocationId,
                    RetentionMonths = t.RetentionMonths,
                    Instructions = (int)t.Instructions,
                    Description = t.Description,
                }).ToList();
                return rec.Id;
            });
        }
    }
}
