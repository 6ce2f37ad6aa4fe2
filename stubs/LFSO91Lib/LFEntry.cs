// Stand-in for the repository's older COM API (LFSO91Lib): the LFEntry object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFEntry : ILFEntry, ILFHasTemplate
    {
        internal LFDatabase m_database;
        internal int m_id;

        /// <summary>The entry with this id as the object of its kind (folder, document or shortcut), if the session may browse it.</summary>
        internal static LFEntry Open(LFDatabase database, int id)
        {
            Obnevio.RepositoryAccess.EntryInfo info = Obnevio.RepositoryAccess.Entry.GetEntryInfo(id, database.Session);
            LFEntry entry;
            switch (info.EntryType)
            {
                case Obnevio.RepositoryAccess.EntryType.Document: entry = new LFDocumentClass(); break;
                case Obnevio.RepositoryAccess.EntryType.Shortcut: entry = new LFShortcut(); break;
                default: entry = new LFFolderClass(); break;
            }
            entry.m_database = database;
            entry.m_id = id;
            return entry;
        }

        internal Obnevio.RepositoryAccess.EntryInfo Info
        {
            get
            {
                if (m_database == null)
                    throw new System.InvalidOperationException("The entry has not been created or opened.");
                return Obnevio.RepositoryAccess.Entry.GetEntryInfo(m_id, m_database.Session);
            }
        }

        internal void Attach(LFDatabase database, int id)
        {
            m_database = database;
            m_id = id;
        }

        internal static LFDatabase DatabaseOf(object folder)
        {
            var entry = folder as LFEntry;
            if (entry == null)
                throw new System.ArgumentException("A folder of the repository is expected.");
            return entry.m_database;
        }


        public Entry_Type EntryType
        {
            get { return (Entry_Type)(int)Info.EntryType; }
        }
        public int ID
        {
            get { return m_id; }
        }
        public void Dispose()
        {
        }
        /// <summary>Setting the name renames the entry at once (a taken name is an error).</summary>
        public string Name
        {
            get { return Info.Name; }
            set
            {
                Obnevio.RepositoryAccess.EntryInfo info = Info;
                info.Name = value;
                info.Save();
            }
        }
        /// <summary>The folder holding the entry; the root folder has none.</summary>
        public LFFolder ParentFolder
        {
            get
            {
                int parent = Info.ParentId;
                return parent == 0 || parent == m_id ? null : (LFFolder)Open(m_database, parent);
            }
        }
        public LFDatabase Database
        {
            get { return m_database; }
        }
        /// <summary>Changes are written when they are made, so there is nothing left to write.</summary>
        public void Update()
        {
        }
        public string DisplayName
        {
            get { return m_id == Obnevio.RepositoryAccess.Store.RepositoryStore.RootFolderId ? m_database.Name : Name; }
        }
        /// <summary>Moves the entry into the folder (p1: rename on a name clash).</summary>
        public void Move(LFFolder p0, bool p1)
        {
            Obnevio.RepositoryAccess.EntryInfo info = Info;
            info.MoveTo(Obnevio.RepositoryAccess.Folder.GetFolderInfo(p0.ID, m_database.Session));
            info.Save();
        }
        public bool IsShortcut
        {
            get { return Info.EntryType == Obnevio.RepositoryAccess.EntryType.Shortcut; }
        }
        /// <summary>Moves the entry, with what it holds, to the recycle bin.</summary>
        public void Delete()
        {
            Obnevio.RepositoryAccess.Entry.Delete(m_id, m_database.Session);
        }
        public LFCollection FindLinks()
        {
            // The links of which the entry is the source or the target, as the store keeps them.
            var links = new LFCollection();
            foreach (Obnevio.RepositoryAccess.IEntryLinkInfo l in Obnevio.RepositoryAccess.EntryLink.GetEntryLinks(m_id, m_database.Session))
                links.Items.Add(new LFEntryLink
                {
                    LinkType = new LFLinkType { ID = l.LinkTypeId },
                    Source = Open(m_database, l.SourceId) as LFDocument,
                    Target = Open(m_database, l.TargetId) as LFDocument,
                    Notes = ((Obnevio.RepositoryAccess.EntryLinkInfo)l).Properties
                });
            return links;
        }
        /// <summary>The session's rights on the entry.</summary>
        public LFEffectiveRights EffectiveRights
        {
            get { return new LFEffectiveRights((Access_Right)(int)Info.GetEffectiveRights()); }
        }
        private LFTagData m_tagData;
        /// <summary>The entry's assigned tags as the store keeps them (read when first asked for).</summary>
        public LFTagData TagData
        {
            get { return m_tagData ?? (m_tagData = LFTagData.Of(this)); }
            set { m_tagData = value; }
        }
        public System.DateTime LastChanged
        {
            get { return Info.LastModifiedTime.ToLocalTime(); }
        }
        public LFProgress DeleteEx(int p0)
        {
            throw new System.NotSupportedException("LFEntry.DeleteEx is not kept by the repository store stand-in.");
        }
        public bool IsLocked { get; set; }
        public string FullPath
        {
            get { return Info.Path; }
        }
        /// <summary>
        /// Locks the entry for this connection's changes (IsLocked); an entry checked out by
        /// another account cannot be locked.
        /// </summary>
        public void LockObject(Lock_Type p0)
        {
            Obnevio.RepositoryAccess.EntryInfo info = Info;
            var doc = info as Obnevio.RepositoryAccess.DocumentInfo;
            if (doc != null && doc.CheckedOutBy != null && !doc.CheckedOutBy.Equals(m_database.Session.UserSid))
                throw new Obnevio.RepositoryAccess.ObnevioRepositoryException("The entry is locked by another user.", 9014);
            IsLocked = true;
        }
        public LFRecordSeriesProperties RecordProperties { get; set; }
        public int ClassificationLevel { get; set; }
        /// <summary>The store keeps feature rights per user only: those of the session's user.</summary>
        public LFEffectiveFeatureRights EffectiveFeatureRights
        {
            get { return new LFEffectiveFeatureRights((int)m_database.Session.FeatureRights); }
        }
        public int Flags
        {
            get { return Info.Flags; }
        }
        public bool IsRecord { get; set; }
        public LFFieldData FieldData
        {
            get { return new LFFieldData(this); }
        }
        public LFFieldData get_FieldDataEx(bool p0)
        {
            return new LFFieldData(this);
        }
        /// <summary>The entry's template, or null; setting it assigns the template at once (null removes it).</summary>
        public LFTemplate Template
        {
            get
            {
                int id = Info.TemplateId;
                return id == 0 ? null : m_database.GetTemplateByID(id);
            }
            set
            {
                Obnevio.RepositoryAccess.EntryInfo info = Info;
                info.SetTemplate(value == null ? null : value.Name);
                info.Save();
            }
        }
        public string Comment
        {
            get { return Info.Comment; }
            set
            {
                int id = m_id;
                m_database.Session.Store.Write(data => { Obnevio.RepositoryAccess.Store.Entries.Get(data, id).Comment = value ?? ""; });
            }
        }
    }
}
