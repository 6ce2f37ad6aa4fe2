// Stand-in for the repository client SDK: a shortcut to another entry.
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    [System.Serializable]
    public partial class ShortcutInfo : EntryInfo
    {
        public ShortcutInfo(ISession session) : base(session)
        {
        }

        public void Create(FolderInfo parent, string name, int targetId, EntryNameOption option)
        {
            Load(Session.Store.Write(data =>
            {
                EntryRecord target = Entries.GetVisible(data, Session, targetId);
                EntryRecord e = Entries.Create(data, Session, parent.Id, name, EntryType.Shortcut, option);
                e.TargetId = target.Id;
                return e;
            }));
        }

        public int TargetId { get { return Record.TargetId; } }

        public EntryType TargetType
        {
            get { return Session.Store.Read(data => Entries.Get(data, Record.TargetId).Type); }
        }
    }
}
