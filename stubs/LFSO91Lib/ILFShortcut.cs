// Stand-in for the repository's older COM API (LFSO91Lib): the ILFShortcut interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFShortcut : ILFEntry, ILFHasTemplate
    {
        LFEntry EntryReferenced { get; }
        Entry_Type EntryReferencedType { get; }
    }
}
