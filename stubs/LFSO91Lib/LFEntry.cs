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

        /// <summary>
        /// Makes this object a copy of the entry p0, named p1 (renamed when the name is taken), in
        /// the folder p2, on the store: a document with its pages, electronic file, template, field
        /// values and tags; a shortcut to the same entry; a folder with the entries it holds (only
        /// its folders with flag 32). Flag 0x10 copies the access rights as well. The copy is done
        /// when this returns, so its progress is complete.
        /// </summary>
        internal LFProgress CopyOf(object p0, object p1, LFFolder p2, int p3)
        {
            Obnevio.RepositoryAccess.Session session = p2.m_database.Session;
            int source = ((LFEntry)p0).m_id;
            int copy = session.Store.Write(data => CopyRecord(data, session, Obnevio.RepositoryAccess.Store.Entries.GetVisible(data, session, source), p2.ID, System.Convert.ToString(p1), p3, new System.Collections.Generic.HashSet<int>()));
            Attach(p2.m_database, copy);
            session.Store.Audit(session.UserName, "CopyEntry", copy, FullPath);
            return new LFProgress { IsComplete = true, Percentage = 100 };
        }

        static int CopyRecord(Obnevio.RepositoryAccess.Store.StoreData data, Obnevio.RepositoryAccess.Session session, Obnevio.RepositoryAccess.Store.EntryRecord source, int parentId, string name, int flags, System.Collections.Generic.HashSet<int> made)
        {
            // what a folder holds is taken before the copy is made, and copies are never copied again (a folder copied into itself)
            var children = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(Obnevio.RepositoryAccess.Store.Entries.Children(data, source.Id),
                c => !made.Contains(c.Id) && ((flags & 32) == 0 || c.Type == Obnevio.RepositoryAccess.EntryType.Folder) && Obnevio.RepositoryAccess.Store.Entries.Has(data, session, c, Obnevio.RepositoryAccess.EntryRights.Browse)));
            Obnevio.RepositoryAccess.Store.EntryRecord e = Obnevio.RepositoryAccess.Store.Entries.Create(data, session, parentId, name, source.Type, Obnevio.RepositoryAccess.EntryNameOption.AutoRename);
            made.Add(e.Id);
            e.TargetId = source.TargetId;
            e.TemplateId = source.TemplateId;
            e.VolumeName = source.VolumeName;
            e.FilterExpression = source.FilterExpression;
            e.InheritFilter = source.InheritFilter;
            foreach (var field in source.Fields)
                e.Fields[field.Key] = new System.Collections.Generic.List<object>(field.Value);
            e.Tags.AddRange(source.Tags);
            if ((flags & 0x10) != 0)
            {
                e.InheritAcl = source.InheritAcl;
                foreach (Obnevio.RepositoryAccess.Store.AceRecord ace in source.Acl)
                    e.Acl.Add(new Obnevio.RepositoryAccess.Store.AceRecord { Sid = ace.Sid, Allow = ace.Allow, Deny = ace.Deny, Inheritable = ace.Inheritable, Scope = ace.Scope });
            }
            foreach (Obnevio.RepositoryAccess.Store.PageRecord p in source.Pages)
            {
                int pageId = data.NextId++;
                e.Pages.Add(new Obnevio.RepositoryAccess.Store.PageRecord { PageId = pageId, PageNumber = p.PageNumber, HasImage = p.HasImage, HasText = p.HasText, ImageSize = p.ImageSize, ImageExtension = p.ImageExtension, Width = p.Width, Height = p.Height });
                CopyContent(session, source.Id, "p" + p.PageId, e.Id, "p" + pageId);
            }
            if (source.Edoc != null)
            {
                e.Edoc = new Obnevio.RepositoryAccess.Store.EdocRecord { MimeType = source.Edoc.MimeType, Extension = source.Edoc.Extension, Size = source.Edoc.Size, Modified = source.Edoc.Modified };
                CopyContent(session, source.Id, "edoc", e.Id, "edoc");
            }
            foreach (Obnevio.RepositoryAccess.Store.EntryRecord child in children)
                CopyRecord(data, session, child, e.Id, child.Name, flags, made);
            return e.Id;
        }

        static void CopyContent(Obnevio.RepositoryAccess.Session session, int from, string fromName, int to, string toName)
        {
            foreach (string kind in new[] { ".img", ".txt", ".bin" })
            {
                string file = System.IO.Path.Combine(session.Store.ContentFolder(from), fromName + kind);
                if (System.IO.File.Exists(file))
                    System.IO.File.Copy(file, session.Store.ContentPath(to, toName + kind), true);
            }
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
        /// Locks the entry for this connection's changes (IsLocked); an entry checked out or locked
        /// by another account cannot be locked.
        /// </summary>
        public void LockObject(Lock_Type p0)
        {
            if (Info.IsLocked)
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
