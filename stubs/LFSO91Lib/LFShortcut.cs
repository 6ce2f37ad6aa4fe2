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
        /// <summary>Creates this shortcut, named p0, in the folder p1 to the entry p2; p3 renames it to a free name when the name is taken.</summary>
        public void CreateEx(object p0, LFFolder p1, object p2, object p3, int p4 = default)
        {
            LFDatabase database = DatabaseOf(p1);
            Attach(database, Obnevio.RepositoryAccess.Shortcut.Create(Obnevio.RepositoryAccess.Folder.GetFolderInfo(p1.ID, database.Session), System.Convert.ToString(p0),
                Obnevio.RepositoryAccess.Entry.GetEntryInfo(((LFEntry)p2).ID, database.Session),
                System.Convert.ToBoolean(p3) ? Obnevio.RepositoryAccess.EntryNameOption.AutoRename : Obnevio.RepositoryAccess.EntryNameOption.None, database.Session));
        }
        public Entry_Type EntryReferencedType { get; set; }
    }
}
