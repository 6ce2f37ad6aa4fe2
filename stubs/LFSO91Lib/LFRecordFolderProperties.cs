// Stand-in for the repository's older COM API (LFSO91Lib): the LFRecordFolderProperties object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFRecordFolderProperties : ILFRecordFolderProperties
    {
        public LFCycle ReviewCycle { get; set; }
        public LFCutoffCriterion CutoffCriterion { get; set; }
        public LFRetentionSchedule RetentionSchedule { get; set; }
        public LFRetentionSchedule RetroRetentionSchedule { get; set; }
        public LFFreezeData FreezeData { get; set; }
        public Review_Interval_Unit ReviewIntervalUnit { get; set; }
        public int ReviewInterval { get; set; }
        public bool IsPermanent { get; set; }
        public string Authority { get; set; }
        public System.DateTime FilingDate { get; set; }
        public LFCollection GetIndependentRecords()
        {
            throw new System.NotSupportedException("LFRecordFolderProperties.GetIndependentRecords is not kept by the repository store stand-in.");
        }
        public LFDatabase Database { get; set; }
        public LFFolder RecordFolder { get; set; }
        public bool IsClosed { get; set; }
        public object CriticalEventDate { get; set; }
        public bool IsCutoff { get; set; }
        public bool IsEligibleForCutOff { get; set; }
        public bool HasBeenTransferred { get; set; }
        public Disposition_State DispositionState { get; set; }
        public bool IsEligibleForFinalDisposition { get; set; }
        public bool AreRecordsEligibleForDisp()
        {
            throw new System.NotSupportedException("LFRecordFolderProperties.AreRecordsEligibleForDisp is not kept by the repository store stand-in.");
        }
        public object get_EventDate(LFEvent p0)
        {
            throw new System.NotSupportedException("LFRecordFolderProperties.get_EventDate is not kept by the repository store stand-in.");
        }
        public LFLocation Location { get; set; }
        public object CutoffEligDate { get; set; }
        public object FinalDispEligDate { get; set; }
        public LFTransfer LastTransfer { get; set; }
        public System.Array CalcTransferDates(System.DateTime p0)
        {
            throw new System.NotSupportedException("LFRecordFolderProperties.CalcTransferDates is not kept by the repository store stand-in.");
        }
        public object get_TransferEligDate(LFTransfer p0)
        {
            throw new System.NotSupportedException("LFRecordFolderProperties.get_TransferEligDate is not kept by the repository store stand-in.");
        }
        public object get_TransferDate(LFTransfer p0)
        {
            throw new System.NotSupportedException("LFRecordFolderProperties.get_TransferDate is not kept by the repository store stand-in.");
        }
        public object TriggerDate { get; set; }
    }
}
