// Stand-in for the repository client SDK: the records management properties that record series, record folders and records share, read from the store and written back by Save.
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess.Records
{
    public abstract class RecordPropertiesBase
    {
        internal readonly Session m_session;
        internal RmEntryRecord m_rec;

        internal RecordPropertiesBase(Session session, RmEntryRecord rec)
        {
            m_session = session;
            m_rec = RecordRules.Copy(rec);
        }

        internal T Calc<T>(Func<StoreData, RmEntryRecord, T> f)
        {
            return m_session.Store.Read(data => f(data, m_rec));
        }

        public ISession Session { get { return m_session; } }
        public int EntryId { get { return m_rec.EntryId; } }
        public string DispositionAuthority { get { return m_rec.Authority; } set { m_rec.Authority = value ?? ""; } }
        public bool IsPermanent { get { return m_rec.IsPermanent; } set { m_rec.IsPermanent = value; } }
        public int ReviewCycleId { get { return m_rec.ReviewCycleId; } set { m_rec.ReviewCycleId = value; if (value > 0) { m_rec.ReviewInterval = 0; m_rec.ReviewUnit = 0; } } }
        public int ReviewInterval { get { return m_rec.ReviewInterval; } set { m_rec.ReviewInterval = value; if (value > 0) m_rec.ReviewCycleId = 0; } }
        public ReviewIntervalUnit ReviewIntervalUnit { get { return (ReviewIntervalUnit)m_rec.ReviewUnit; } set { m_rec.ReviewUnit = (int)value; if (value != ReviewIntervalUnit.None) m_rec.ReviewCycleId = 0; } }
        public int CutoffCriterionId { get { return m_rec.CutoffCriterionId; } set { m_rec.CutoffCriterionId = value; } }
        public int DispositionScheduleId { get { return m_rec.DispositionScheduleId; } set { m_rec.DispositionScheduleId = value; } }

        public CalendarCycleInfo GetReviewCycle()
        {
            return m_rec.ReviewCycleId > 0 ? CalendarCycle.GetInfo(m_rec.ReviewCycleId, m_session) : null;
        }

        /// <summary>Writes the changed properties.</summary>
        public void Save()
        {
            m_session.Store.Write(data => RecordRules.Save(data, m_session, m_rec));
            m_session.Store.Audit(m_session.UserName, "SetRecordProperties", m_rec.EntryId, "");
        }
    }

    /// <summary>The cutoff, retention and transfer state of a record folder or record.</summary>
    public abstract class RetainedRecordProperties : RecordPropertiesBase
    {
        internal RetainedRecordProperties(Session session, RmEntryRecord rec) : base(session, rec)
        {
        }

        public DateTime FilingDate { get { return m_rec.FilingDate; } set { m_rec.FilingDate = value; } }
        public bool IsCutoff { get { return Calc(RecordRules.IsCutoff); } }
        public DateTime CutoffDate { get { return Calc(RecordRules.CutoffDate); } }
        public DateTime CutoffEligibility { get { return Calc((d, p) => RecordRules.CutoffEligibility(d, p)); } }
        public bool IsEligibleForCutoff { get { return Calc(RecordRules.IsEligibleForCutoff); } }
        public DateTime CriticalEventDate { get { return Calc(RecordRules.CriticalEventDate); } }
        public int LocationId { get { return m_rec.LocationId; } }
        public bool IsTransferred { get { return m_rec.TransferDates.Count > 0; } }
        public DispositionState DispositionState { get { return (DispositionState)m_rec.DispositionState; } }
        public DateTime DispositionConfirmationDate { get { return m_rec.DispositionDate; } }
        public int ActiveDispositionScheduleId { get { return Calc(RecordRules.ActiveScheduleId); } }
        public DateTime FinalDispositionEligibility { get { return Calc((d, p) => RecordRules.FinalDispositionEligibility(d, p)); } }
        public bool IsEligibleForFinalDisposition { get { return Calc((d, p) => RecordRules.IsEligibleForFinalDisposition(d, p) && RecordRules.FreezesOn(d, p.EntryId).Count == 0); } }
        public DateTime TriggerDate { get { return m_rec.TriggerDate; } set { m_rec.TriggerDate = value; } }

        /// <summary>The transfers of the active schedule: the date each was made, or is due.</summary>
        public TransferDate[] TransferDates
        {
            get
            {
                return Calc((d, p) => RecordRules.TransferDue(d, p).Select(t => p.TransferDates.ContainsKey(t.Key.Id)
                    ? new TransferDate(t.Key.Id, p.TransferDates[t.Key.Id], true)
                    : new TransferDate(t.Key.Id, default(DateTime), false)).ToArray());
            }
        }

        public IDispositionScheduleInfo GetActiveDispositionSchedule()
        {
            int id = ActiveDispositionScheduleId;
            return id > 0 ? DispositionSchedule.GetInfo(id, m_session) : null;
        }

        /// <summary>The date the event happened, as set on this entry.</summary>
        public bool GetEventDate(int eventId, out DateTime date)
        {
            return m_rec.EventDates.TryGetValue(eventId, out date);
        }

        public void SetEventDate(int eventId, DateTime date)
        {
            Event.GetInfo(eventId, m_session);
            m_rec.EventDates[eventId] = date;
        }

        public void RemoveEvent(int eventId)
        {
            m_rec.EventDates.Remove(eventId);
        }
    }
}
