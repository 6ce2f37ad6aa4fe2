// Stand-in for the repository's older COM API (LFSO91Lib): the ILFRecordFolderProperties interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFRecordFolderProperties
    {
        LFDatabase Database { get; }
        LFFolder RecordFolder { get; }
        bool IsClosed { get; }
        LFFreezeData FreezeData { get; }
        LFCutoffCriterion CutoffCriterion { get; }
        object CriticalEventDate { get; }
        bool IsCutoff { get; }
        bool IsEligibleForCutOff { get; }
        bool HasBeenTransferred { get; }
        LFRetentionSchedule RetentionSchedule { get; }
        Disposition_State DispositionState { get; }
        bool IsEligibleForFinalDisposition { get; }
        bool AreRecordsEligibleForDisp();
        object get_EventDate(LFEvent p0);
        LFLocation Location { get; }
        object CutoffEligDate { get; }
        object FinalDispEligDate { get; }
        LFTransfer LastTransfer { get; }
        System.Array CalcTransferDates(System.DateTime p0);
        object get_TransferEligDate(LFTransfer p0);
        object get_TransferDate(LFTransfer p0);
        LFRetentionSchedule RetroRetentionSchedule { get; }
        object TriggerDate { get; }
    }
}
