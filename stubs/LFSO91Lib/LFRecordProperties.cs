// Stand-in for the repository's older COM API (LFSO91Lib): the LFRecordProperties object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFRecordProperties : ILFRecordProperties
    {
        public LFFolder RecordFolder { get; set; }
        public LFRetentionSchedule RetentionSchedule { get; set; }
        public LFRetentionSchedule RetroRetentionSchedule { get; set; }
        public LFFreezeData FreezeData { get; set; }
        public bool IsCutoff { get; set; }
        public bool IsEligibleForCutOff { get; set; }
        public LFTransfer LastTransfer { get; set; }
        public Disposition_State DispositionState { get; set; }
        public bool IsEligibleForFinalDisposition { get; set; }
        public LFLocation Location { get; set; }
        public object CutoffEligDate { get; set; }
        public object FinalDispEligDate { get; set; }
        public System.Array CalcTransferDates(System.DateTime p0)
        {
            throw new System.NotSupportedException("LFRecordProperties.CalcTransferDates is not kept by the repository store stand-in.");
        }
        public object get_TransferEligDate(LFTransfer p0)
        {
            throw new System.NotSupportedException("LFRecordProperties.get_TransferEligDate is not kept by the repository store stand-in.");
        }
        public object get_TransferDate(LFTransfer p0)
        {
            throw new System.NotSupportedException("LFRecordProperties.get_TransferDate is not kept by the repository store stand-in.");
        }
        public object TriggerDate { get; set; }
        public LFDatabase Database { get; set; }
        public LFEntry Record { get; set; }
    }
}
