// Stand-in for the repository's older COM API (LFSO91Lib): the ILFRetentionSchedule interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFRetentionSchedule
    {
        LFEvent TriggerEvent { get; }
        string Name { get; }
    }
}
