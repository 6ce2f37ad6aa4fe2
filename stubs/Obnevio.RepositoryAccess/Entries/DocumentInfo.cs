// Stand-in for the repository client SDK: a document with its pages, electronic file and versions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    /// <summary>
    /// Page images and text, and the electronic file, are content files of the store
    /// (content/&lt;id&gt;/p&lt;page id&gt;.img and .txt, content/&lt;id&gt;/edoc.bin); a kept version
    /// has copies of them in content/&lt;id&gt;/v&lt;version&gt;/.
    /// </summary>
    [System.Serializable]
    public partial class DocumentInfo : EntryInfo, IDocumentContents
    {
        string m_heldLockToken;

        public DocumentInfo(ISession session) : base(session)
        {
        }

        /// <summary>Creates this document in the folder.</summary>
        public void Create(FolderInfo parent, string name, string volumeName, EntryNameOption option)
        {
            Load(Session.Store.Write(data =>
            {
                EntryRecord e = Entries.Create(data, Session, parent.Id, name, EntryType.Document, option);
                if (!string.IsNullOrEmpty(volumeName))
                    e.VolumeName = volumeName;
                return e;
            }));
            Session.Store.Audit(Session.UserName, "CreateDocument", Id, Path);
        }

        public int PageCount { get { return Record.Pages.Count; } }

        public bool IsElectronicDocument { get { return Record.Edoc != null; } }

        /// <summary>Set before WriteEdoc, names the electronic file it writes; set once the file is there, names that file at once.</summary>
        public string Extension
        {
            get { return m_newExtension ?? (Record.Edoc != null ? Record.Edoc.Extension : ""); }
            set { m_newExtension = value; if (m_record != null && Record.Edoc != null) SetExtension(value); }
        }

        public string MimeType { get { return m_newMimeType ?? (Record.Edoc != null ? Record.Edoc.MimeType : ""); } set { m_newMimeType = value; } }

        private string m_newExtension;
        private string m_newMimeType;

        public long ElecDocumentSize { get { return Record.Edoc != null ? Record.Edoc.Size : 0; } }

        public string VolumeName { get { return Record.VolumeName; } }

        public bool IsUnderVersionControl { get { return Record.IsVersioned; } }

        public bool IsCheckedOut { get { return Record.LockOwnerSid != null && Record.LockCheckedOut; } }

        public string LockToken { get { return Record.LockToken; } }

        public PageSet AllPages { get { return new PageSet(new PageRange(1, PageCount)); } }

        public DocumentStatistics GetStatistics()
        {
            Refresh();
            return new DocumentStatistics(Record.Pages, Record.Edoc) { ElecDocumentPath = Record.Edoc != null ? System.IO.Path.Combine(Session.Store.ContentFolder(Id), "edoc.bin") : "" };
        }

        /// <summary>Adds an empty page at the end; its image and text are written through the PageInfo.</summary>
        public PageInfo AppendPage()
        {
            int id = Id;
            PageRecord page = Session.Store.Write(data =>
            {
                EntryRecord e = Entries.Get(data, id);
                Entries.Demand(data, Session, e, EntryRights.ADa);
                CheckLock(data, e);
                var p = new PageRecord { PageId = data.NextId++, PageNumber = e.Pages.Count + 1 };
                e.Pages.Add(p);
                e.Modified = DateTime.UtcNow;
                return p;
            });
            Refresh();
            return new PageInfo(this, page, null);
        }

        public PageInfo GetPageInfo(int pageNumber)
        {
            Refresh();
            PageRecord page = Record.Pages.FirstOrDefault(p => p.PageNumber == pageNumber);
            if (page == null)
                throw new ObjectNotFoundException("Page " + pageNumber + " not found.");
            return new PageInfo(this, page, null);
        }

        public IEnumerable<PageInfo> GetPageInfos()
        {
            Refresh();
            return Record.Pages.Select(p => new PageInfo(this, p, null)).ToList();
        }

        public IEnumerable<PageInfo> GetPageInfos(PageSet pages)
        {
            return GetPageInfos().Where(p => pages.Contains(p.PageNumber)).ToList();
        }

        /// <summary>Removes the pages and numbers the rest from 1 again.</summary>
        public void DeletePages(PageSet pages)
        {
            int id = Id;
            var removed = Session.Store.Write(data =>
            {
                EntryRecord e = Entries.Get(data, id);
                Entries.Demand(data, Session, e, EntryRights.DPg);
                CheckLock(data, e);
                var gone = e.Pages.Where(p => pages.Contains(p.PageNumber)).ToList();
                e.Pages.RemoveAll(gone.Contains);
                for (int i = 0; i < e.Pages.Count; i++)
                    e.Pages[i].PageNumber = i + 1;
                e.Modified = DateTime.UtcNow;
                return gone;
            });
            foreach (PageRecord p in removed)
            {
                File.Delete(Session.Store.ContentPath(id, "p" + p.PageId + ".img"));
                File.Delete(Session.Store.ContentPath(id, "p" + p.PageId + ".txt"));
            }
            Refresh();
            Session.Store.Audit(Session.UserName, "DeletePages", id, removed.Count.ToString());
        }

        public Stream ReadEdoc(out string mimeType)
        {
            Refresh();
            Session.Store.Read(data => { Entries.Demand(data, Session, Entries.Get(data, Id), EntryRights.Rea); return 0; });
            if (Record.Edoc == null)
                throw new ObjectNotFoundException("The document has no electronic file.");
            mimeType = Record.Edoc.MimeType;
            Session.Store.Audit(Session.UserName, "ReadElectronicFile", Id, Path);
            return new ObnevioReadStream(File.ReadAllBytes(Session.Store.ContentPath(Id, "edoc.bin")), null);
        }

        /// <summary>Returns a stream to write the electronic file to; it is stored when the stream is closed.</summary>
        public Stream WriteEdoc(string mimeType, long length)
        {
            int id = Id;
            Session.Store.Read(data => { Entries.Demand(data, Session, Entries.Get(data, id), EntryRights.MCn); return 0; });
            return new ContentWriteStream(bytes =>
            {
                string tmp = Session.Store.ContentPath(id, "edoc." + Guid.NewGuid().ToString("N") + ".tmp");
                File.WriteAllBytes(tmp, bytes);
                Session.Store.Write(data =>
                {
                    EntryRecord e = Entries.Get(data, id);
                    CheckLock(data, e);
                    string path = Session.Store.ContentPath(id, "edoc.bin");
                    if (File.Exists(path))
                        File.Delete(path);
                    File.Move(tmp, path);
                    string extension = m_newExtension != null ? m_newExtension.TrimStart('.') : e.Edoc != null && e.Edoc.MimeType == mimeType ? e.Edoc.Extension : MimeTypes.ExtensionOf(mimeType);
                    e.Edoc = new EdocRecord { MimeType = mimeType ?? "", Extension = extension, Size = bytes.Length, Modified = DateTime.UtcNow };
                    e.Modified = DateTime.UtcNow;
                });
                m_newExtension = m_newMimeType = null;
                Refresh();
                Session.Store.Audit(Session.UserName, "WriteElectronicFile", id, Path);
            });
        }

        /// <summary>Sets the extension of the electronic file, such as "pdf".</summary>
        public void SetExtension(string extension)
        {
            int id = Id;
            Session.Store.Write(data =>
            {
                EntryRecord e = Entries.Get(data, id);
                if (e.Edoc != null)
                    e.Edoc.Extension = (extension ?? "").TrimStart('.');
            });
            Refresh();
        }

        public void DeleteEdoc()
        {
            int id = Id;
            Session.Store.Write(data =>
            {
                EntryRecord e = Entries.Get(data, id);
                Entries.Demand(data, Session, e, EntryRights.MCn);
                CheckLock(data, e);
                e.Edoc = null;
            });
            File.Delete(Session.Store.ContentPath(id, "edoc.bin"));
            Refresh();
        }

        /// <summary>Keeps versions of the document from now on; the current contents become version 1.</summary>
        public void PutUnderVersionControl()
        {
            int id = Id;
            Session.Store.Write(data =>
            {
                EntryRecord e = Entries.Get(data, id);
                Entries.Demand(data, Session, e, EntryRights.MCn);
                if (!e.IsVersioned)
                {
                    e.IsVersioned = true;
                    KeepVersion(data, e, e.Comment ?? "");
                }
            });
            Refresh();
        }

        /// <summary>Locks the document for the session's user until CheckIn or UndoCheckOut.</summary>
        public void CheckOut()
        {
            int id = Id;
            Session.Store.Write(data =>
            {
                EntryRecord e = Entries.Get(data, id);
                Entries.Demand(data, Session, e, EntryRights.MCn);
                if (e.LockOwnerSid != null && e.LockOwnerSid != Session.GetAccount(data).Sid)
                    throw new ObnevioRepositoryException("The document is checked out by " + Entries.AccountName(data, e.LockOwnerSid) + ".", 14);
                // a persistent lock of the user's own stays with the check-out
                e.LockPersistent &= e.LockOwnerSid != null;
                e.LockCheckedOut = true;
                e.LockOwnerSid = Session.GetAccount(data).Sid;
                e.LockToken = Guid.NewGuid().ToString("N");
                e.LockTime = DateTime.UtcNow;
            });
            Refresh();
        }

        /// <summary>Keeps the current contents as a new version, with the document's comment, and releases the check-out.</summary>
        public void CheckIn()
        {
            CheckIn(null);
        }

        public void CheckIn(string comment)
        {
            int id = Id;
            Session.Store.Write(data =>
            {
                EntryRecord e = Entries.Get(data, id);
                CheckLock(data, e);
                if (e.IsVersioned)
                    KeepVersion(data, e, comment ?? e.Comment ?? "");
                e.LockOwnerSid = null;
                e.LockToken = null;
            });
            Refresh();
            Session.Store.Audit(Session.UserName, "CheckIn", id, Path);
        }

        public void UndoCheckOut()
        {
            int id = Id;
            Session.Store.Write(data =>
            {
                EntryRecord e = Entries.Get(data, id);
                CheckLock(data, e);
                e.LockOwnerSid = null;
                e.LockToken = null;
            });
            Refresh();
        }

        /// <summary>Lets this object act under a lock taken elsewhere (by its token).</summary>
        public void ImbueLock(string lockToken, LockType type, LockExtent extent)
        {
            m_heldLockToken = lockToken;
        }

        public void ForgetLock()
        {
            m_heldLockToken = null;
        }

        void CheckLock(StoreData data, EntryRecord e)
        {
            if (e.LockOwnerSid != null && e.LockOwnerSid != Session.GetAccount(data).Sid && e.LockToken != m_heldLockToken)
                throw new ObnevioRepositoryException("The document is checked out by " + Entries.AccountName(data, e.LockOwnerSid) + ".", 14);
        }

        void KeepVersion(StoreData data, EntryRecord e, string comment)
        {
            int number = e.Versions.Count == 0 ? 1 : e.Versions.Max(v => v.Version) + 1;
            var version = new VersionRecord
            {
                Version = number,
                Created = DateTime.UtcNow,
                CreatorSid = Session.GetAccount(data).Sid,
                Comment = comment,
                Name = e.Name,
                Edoc = e.Edoc,
                Fields = e.Fields.ToDictionary(kv => kv.Key, kv => kv.Value.ToList()),
            };
            string dir = Session.Store.ContentPath(e.Id, "v" + number);
            Directory.CreateDirectory(dir);
            foreach (PageRecord p in e.Pages)
            {
                version.Pages.Add(new PageRecord { PageId = p.PageId, PageNumber = p.PageNumber, HasImage = p.HasImage, HasText = p.HasText, ImageSize = p.ImageSize, ImageExtension = p.ImageExtension, Width = p.Width, Height = p.Height });
                foreach (string ext in new[] { ".img", ".txt" })
                {
                    string src = Session.Store.ContentPath(e.Id, "p" + p.PageId + ext);
                    if (File.Exists(src))
                        File.Copy(src, System.IO.Path.Combine(dir, "p" + p.PageId + ext), true);
                }
            }
            string edoc = Session.Store.ContentPath(e.Id, "edoc.bin");
            if (e.Edoc != null && File.Exists(edoc))
                File.Copy(edoc, System.IO.Path.Combine(dir, "edoc.bin"), true);
            e.Versions.Add(version);
        }

        public VersionHistory GetVersionHistory()
        {
            Refresh();
            return new VersionHistory(Record.Versions.Select(v => new DocumentVersion(this, v)).ToList());
        }

        public DocumentVersion GetVersion(int version)
        {
            Refresh();
            VersionRecord v = Record.Versions.FirstOrDefault(x => x.Version == version);
            if (v == null)
                throw new ObjectNotFoundException("Version " + version + " not found.");
            return new DocumentVersion(this, v);
        }

        /// <summary>The watermarks of the document's tags that carry one.</summary>
        public TagWatermarkCollection GetTagWatermarks()
        {
            Refresh();
            var tags = Record.Tags;
            return Session.Store.Read(data => new TagWatermarkCollection(data.Tags.Where(t => tags.Contains(t.Id) && !string.IsNullOrEmpty(t.WatermarkText)).Select(t => new TagWatermark(t.Id, t.WatermarkText))));
        }
    }
}
