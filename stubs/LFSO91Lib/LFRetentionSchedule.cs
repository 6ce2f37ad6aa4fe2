// Stand-in for the repository's older COM API (LFSO91Lib): the LFRetentionSchedule object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFRetentionSchedule : ILFRetentionSchedule
    {
        public int HoldDuration { get; set; }
        public int TransferCount { get; set; }
        public LFTransfer get_Transfer(int p0)
        {
            throw new System.NotSupportedException("LFRetentionSchedule.get_Transfer is not kept by the repository store stand-in.");
        }
        public string Name { get; set; }
        public string Description { get; set; }
        public Disposition_Action FinalDispositionAction { get; set; }
        public LFLocation FinalDispositionLocation { get; set; }
        public Retention_Instruction KeepMetadata { get; set; }
        public LFRetentionSchedule AltRetentionSchedule { get; set; }
        public LFEvent TriggerEvent { get; set; }
        public int get_IndexOfTransfer(object p0)
        {
            throw new System.NotSupportedException("LFRetentionSchedule.get_IndexOfTransfer is not kept by the repository store stand-in.");
        }
    }
}
