// Stand-in for the repository's older COM API (LFSO91Lib): the LFRecordSeriesProperties object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFRecordSeriesProperties : LFRecordProperties, ILFRecordFolderProperties
    {
        public LFCycle ReviewCycle { get; set; }
        public LFCutoffCriterion CutoffCriterion { get; set; }
        public Review_Interval_Unit ReviewIntervalUnit { get; set; }
        public int ReviewInterval { get; set; }
        public bool IsPermanent { get; set; }
        public string Authority { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public bool IsClosed { get; set; }
        public object CriticalEventDate { get; set; }
        public bool HasBeenTransferred { get; set; }
        public bool AreRecordsEligibleForDisp()
        {
            throw new System.NotSupportedException("LFRecordSeriesProperties.AreRecordsEligibleForDisp is not kept by the repository store stand-in.");
        }
        public object get_EventDate(LFEvent p0)
        {
            throw new System.NotSupportedException("LFRecordSeriesProperties.get_EventDate is not kept by the repository store stand-in.");
        }
    }
}
