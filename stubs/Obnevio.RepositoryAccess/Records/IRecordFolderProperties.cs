// Stand-in for the repository client SDK: what callers use of a record folder's records management properties.
using System;

namespace Obnevio.RepositoryAccess.Records
{
    public interface IRecordFolderProperties
    {
        ISession Session { get; }
        int EntryId { get; }
        IFolderInfo RecordFolder { get; }
        bool IsClosed { get; set; }
        bool IsCutoff { get; }
        bool IsEligibleForCutoff { get; }
        DateTime CutoffDate { get; }
        DateTime CutoffEligibility { get; }
        DateTime CriticalEventDate { get; }
        int LocationId { get; }
        DispositionState DispositionState { get; }
        DateTime DispositionConfirmationDate { get; }
        bool IsEligibleForFinalDisposition { get; }
        DateTime FinalDispositionEligibility { get; }
        int ActiveDispositionScheduleId { get; }
        int DispositionScheduleId { get; set; }
        int CutoffCriterionId { get; set; }
        TransferDate[] TransferDates { get; }
        DateTime TriggerDate { get; set; }
        DateTime FilingDate { get; set; }
        string DispositionAuthority { get; set; }
        bool IsPermanent { get; set; }
        int ReviewCycleId { get; set; }
        int ReviewInterval { get; set; }
        ReviewIntervalUnit ReviewIntervalUnit { get; set; }
        ICutoffCriterionInfo GetCutoffCriterion();
        IDispositionScheduleInfo GetActiveDispositionSchedule();
        bool GetEventDate(int eventId, out DateTime date);
        void SetEventDate(int eventId, DateTime date);
        void RemoveEvent(int eventId);
        bool AreRecordsEligibleForTransfer();
        bool AreRecordsEligibleForDisposition();
        void Save();
    }
}
