// Stand-in for the repository's older COM API (LFSO91Lib): the LFFolder object with the members that 015 calls
using System.Linq;
namespace LFSO91Lib
{
    public partial class LFFolder : LFEntry, ILFFolder
    {
        public LFIndexedProperty<bool,LFFolderStats> Stats { get; set; }
        public ILFBriefcaseImporter ImportBriefcase(LFVolume p0)
        {
            throw new System.NotSupportedException("LFFolder.ImportBriefcase is not kept by the repository store stand-in.");
        }
        /// <summary>The folder's children that the session may browse, with the columns and order that p0 (LFEntryListingParams) names.</summary>
        public LFEntryListing GetEntryListing(object p0, int p1)
        {
            var settings = p0 as LFEntryListingParams;
            var session = m_database.Session;
            int id = m_id;
            var listing = new LFEntryListing();
            session.Store.Read(data =>
            {
                var rows = Obnevio.RepositoryAccess.Store.Entries.Children(data, id)
                    .Where(e => Obnevio.RepositoryAccess.Store.Entries.Has(data, session, e, Obnevio.RepositoryAccess.EntryRights.Browse))
                    .Where(e => settings == null || settings.IncludeShortcuts || e.Type != Obnevio.RepositoryAccess.EntryType.Shortcut);
                listing.Fill(m_database, rows, settings, null, data);
                return 0;
            });
            return listing;
        }
        /// <summary>Creates the folder in the folder p1; p3 renames it to a free name when the name is taken.</summary>
        public void Create(string p0, object p1, object p2, bool p3 = default)
        {
            LFDatabase database = DatabaseOf(p1);
            var info = new Obnevio.RepositoryAccess.FolderInfo(database.Session);
            info.Create(Obnevio.RepositoryAccess.Folder.GetFolderInfo(((LFEntry)p1).ID, database.Session), p0, p3 ? Obnevio.RepositoryAccess.EntryNameOption.AutoRename : Obnevio.RepositoryAccess.EntryNameOption.None);
            Attach(database, info.Id);
        }
        public Lock_Type LockType { get; set; }
        /// <summary>Ends this connection's lock (LockObject).</summary>
        public void UnlockObject()
        {
            IsLocked = false;
        }
        /// <summary>Makes this object a copy of the entry p0 named p1 in the folder p2 (CopyOf).</summary>
        public LFProgress CreateCopyOfEx(object p0, object p1, LFFolder p2, int p3)
        {
            return CopyOf(p0, p1, p2, p3);
        }
        public void CreateEx(object p0, LFFolder p1, object p2, object p3, int p4 = default)
        {
            throw new System.NotSupportedException("LFFolder.CreateEx is not kept by the repository store stand-in.");
        }
        public LFVolume DefaultVolume { get; set; }
        /// <summary>The entries in the folder that the session may browse, by name.</summary>
        public LFCollection GetChildren()
        {
            var children = new LFCollection();
            var session = m_database.Session;
            int id = m_id;
            foreach (int child in session.Store.Read(data => Obnevio.RepositoryAccess.Store.Entries.Children(data, id)
                .Where(e => Obnevio.RepositoryAccess.Store.Entries.Has(data, session, e, Obnevio.RepositoryAccess.EntryRights.Browse))
                .OrderBy(e => e.Name, System.StringComparer.OrdinalIgnoreCase).Select(e => e.Id).ToList()))
                children.Items.Add(Open(m_database, child));
            return children;
        }
        public bool IsRecordSeries { get; set; }
        public LFRecordSeriesProperties RecordSeriesProperties { get; set; }
        public bool IsRecordFolder { get; set; }
        public LFRecordFolderProperties RecordFolderProperties { get; set; }
        public LFProgress Migrate(LFVolume p0)
        {
            throw new System.NotSupportedException("LFFolder.Migrate is not kept by the repository store stand-in.");
        }
        public bool AutoVersionChildren { get; set; }
        public LFFolderStats get_Stats(bool p0)
        {
            throw new System.NotSupportedException("LFFolder.get_Stats is not kept by the repository store stand-in.");
        }
        public LFEffectiveRights get_EffectiveRightsByName(string p0)
        {
            throw new System.NotSupportedException("LFFolder.get_EffectiveRightsByName is not kept by the repository store stand-in.");
        }
    }
}
