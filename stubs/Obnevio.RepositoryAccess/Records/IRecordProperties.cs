// Stand-in for the repository client SDK: what callers use of a record's records management properties.
using System;

namespace Obnevio.RepositoryAccess.Records
{
    public interface IRecordProperties
    {
        ISession Session { get; }
        int EntryId { get; }
        EntryInfo Record { get; }
        bool IsCutoffCriterionInherited { get; }
        int CutoffCriterionId { get; set; }
        bool IsCutoff { get; }
        bool IsEligibleForCutoff { get; }
        DateTime CutoffDate { get; }
        DateTime CutoffEligibility { get; }
        DateTime CriticalEventDate { get; }
        int LocationId { get; }
        bool IsTransferred { get; }
        DispositionState DispositionState { get; }
        DateTime DispositionConfirmationDate { get; }
        bool IsEligibleForFinalDisposition { get; }
        DateTime FinalDispositionEligibility { get; }
        int ActiveDispositionScheduleId { get; }
        int DispositionScheduleId { get; set; }
        TransferDate[] TransferDates { get; }
        DateTime TriggerDate { get; set; }
        DateTime FilingDate { get; set; }
        DateTime LastReviewDate { get; set; }
        FolderInfo GetRecordFolderInfo();
        IDispositionScheduleInfo GetActiveDispositionSchedule();
        bool GetEventDate(int eventId, out DateTime date);
        void SetEventDate(int eventId, DateTime date);
        void RemoveEvent(int eventId);
        void Save();
    }
}
