// Stand-in for the repository's older COM API (LFSO91Lib): the ILFRecordProperties interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFRecordProperties
    {
        bool IsCutoff { get; }
        bool IsEligibleForCutOff { get; }
        LFFreezeData FreezeData { get; }
        LFFolder RecordFolder { get; }
        LFTransfer LastTransfer { get; }
        LFRetentionSchedule RetentionSchedule { get; }
        Disposition_State DispositionState { get; }
        bool IsEligibleForFinalDisposition { get; }
        LFLocation Location { get; }
        object CutoffEligDate { get; }
        object FinalDispEligDate { get; }
        System.Array CalcTransferDates(System.DateTime p0);
        object get_TransferEligDate(LFTransfer p0);
        object get_TransferDate(LFTransfer p0);
        LFRetentionSchedule RetroRetentionSchedule { get; }
        object TriggerDate { get; }
        LFDatabase Database { get; }
        LFEntry Record { get; }
    }
}
