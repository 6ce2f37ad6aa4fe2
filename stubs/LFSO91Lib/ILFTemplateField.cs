// Stand-in for the repository's older COM API (LFSO91Lib): the ILFTemplateField interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFTemplateField
    {
        string Name { get; }
        bool Required { get; }
        object Default { get; }
        LFEffectiveRights EffectiveRights { get; }
    }
}
