// Stand-in for the repository's older COM API (LFSO91Lib): the LFShortcut object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFShortcut : LFEntry, ILFShortcut
    {
        public LFEntry EntryReferenced { get; set; }
        /// <summary>Makes this object a copy of the entry p0 named p1 in the folder p2 (CopyOf).</summary>
        public LFProgress CreateCopyOfEx(object p0, object p1, LFFolder p2, int p3)
        {
            return CopyOf(p0, p1, p2, p3);
        }
        public void CreateEx(object p0, LFFolder p1, object p2, object p3, int p4 = default)
        {
            throw new System.NotSupportedException("LFShortcut.CreateEx is not kept by the repository store stand-in.");
        }
        public Entry_Type EntryReferencedType { get; set; }
    }
}
