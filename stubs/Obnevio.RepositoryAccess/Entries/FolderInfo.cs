// Stand-in for the repository client SDK: a folder of the repository.
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    [System.Serializable]
    public partial class FolderInfo : EntryInfo
    {
        public FolderInfo(ISession session) : base(session)
        {
        }

        /// <summary>Creates this folder in the parent folder.</summary>
        public void Create(FolderInfo parent, string name, EntryNameOption option)
        {
            Load(Session.Store.Write(data => Entries.Create(data, Session, parent.Id, name, EntryType.Folder, option)));
            Session.Store.Audit(Session.UserName, "CreateFolder", Id, Path);
        }

        public FolderListing OpenFolderListing(EntryListingSettings settings)
        {
            return OpenFolderListing(settings, 0);
        }

        /// <summary>Lists the entries of the folder that the session may browse.</summary>
        public FolderListing OpenFolderListing(EntryListingSettings settings, int prefetch)
        {
            int id = Id;
            return Session.Store.Read(data =>
            {
                Entries.Demand(data, Session, Entries.Get(data, id), EntryRights.Browse);
                var rows = Entries.Children(data, id).Where(e => settings.Lists(e) && Entries.Has(data, Session, e, EntryRights.Browse)).ToList();
                return new FolderListing(Session, settings, data, rows);
            });
        }

        public FolderStatistics GetStatistics(EntryDepth depth)
        {
            int id = Id;
            return Session.Store.Read(data =>
            {
                var entries = (depth == EntryDepth.AllDescendents ? Entries.Descendants(data, id) : Entries.Children(data, id))
                    .Where(e => Entries.Has(data, Session, e, EntryRights.Browse)).ToList();
                return new FolderStatistics(
                    entries.Count(e => e.Type == EntryType.Folder || e.Type == EntryType.RecordSeries),
                    entries.Count(e => e.Type == EntryType.Document),
                    entries.Count(e => e.Type == EntryType.Shortcut));
            });
        }
    }
}
