// Stand-in for the repository's older COM API (LFSO91Lib): the LFDocument object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFDocument : LFEntry, ILFDocument
    {
        /// <summary>Removes the pages from page number p on.</summary>
        internal void DeletePagesFrom(int first)
        {
            Obnevio.RepositoryAccess.DocumentInfo info = DocInfo;
            if (info.PageCount >= first)
                info.DeletePages(new Obnevio.RepositoryAccess.PageSet(new Obnevio.RepositoryAccess.PageRange(System.Math.Max(first, 1), info.PageCount)));
        }


        internal Obnevio.RepositoryAccess.DocumentInfo DocInfo
        {
            get { return Obnevio.RepositoryAccess.Document.GetDocumentInfo(m_id, m_database.Session); }
        }

        /// <summary>Adds a page at the end with the image (if any) and text (if any).</summary>
        internal void AddPage(byte[] image, string text)
        {
            Obnevio.RepositoryAccess.PageInfo page = DocInfo.AppendPage();
            if (image != null)
                using (System.IO.Stream s = page.WritePagePart(Obnevio.RepositoryAccess.PagePart.Normal, image.Length))
                    s.Write(image, 0, image.Length);
            if (text != null)
            {
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
                using (System.IO.Stream s = page.WritePagePart(Obnevio.RepositoryAccess.PagePart.Text, bytes.Length))
                    s.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>Stores the file as the document's electronic file.</summary>
        internal void SetElectronicFile(byte[] data, string mimeType)
        {
            using (System.IO.Stream s = DocInfo.WriteEdoc(mimeType, data.Length))
                s.Write(data, 0, data.Length);
        }


        public LFDocumentPageStats PageStats { get; set; }
        public LFDocumentPages Pages
        {
            get { return new LFDocumentPages(this); }
        }
        /// <summary>The document's version control state, read from the store.</summary>
        public LFVersionControlInfo VersionControlInfo
        {
            get
            {
                Obnevio.RepositoryAccess.DocumentInfo info = DocInfo;
                return new LFVersionControlInfo
                {
                    Document = this,
                    IsVersionControlled = info.IsUnderVersionControl,
                    IsCheckedOut = info.IsCheckedOut,
                    IsCheckedOutByMe = info.CheckedOutBy != null && info.CheckedOutBy.Equals(m_database.Session.UserSid),
                };
            }
        }
        /// <summary>The document's electronic file (IsEmpty when it has none).</summary>
        public ILFElectFile ElectFile
        {
            get { return new LFElectFile(DocInfo); }
        }
        /// <summary>The document's persistent lock, read from the store.</summary>
        public LFPLockData PLockData
        {
            get
            {
                Obnevio.RepositoryAccess.PersistentLock held = DocInfo.PersistentLock;
                return new LFPLockData { IsLocked = held != null, IsOwnedByMe = held != null && held.Owner.Equals(m_database.Session.UserSid) };
            }
        }
        public LFTagWatermarkListing GetTagWatermarks()
        {
            throw new System.NotSupportedException("LFDocument.GetTagWatermarks is not kept by the repository store stand-in.");
        }
        /// <summary>The digital signatures on the document, read from the store.</summary>
        public LFDocumentSignatureCollection GetSignatures(Document_Signature_Property p0)
        {
            var signatures = new LFDocumentSignatureCollection();
            foreach (Obnevio.RepositoryAccess.DocumentSignatureInfo signature in DocInfo.GetSignatures())
            {
                signatures.Items.Add(new LFDocumentSignature { SignatureID = signature.Id, SigningCertificateThumbprint = signature.SigningCertificateThumbprint, Image = signature.Image });
            }
            return signatures;
        }
        public string OwnerSID { get; set; }
        /// <summary>The store keeps no version groups: every document stands alone (version 0).</summary>
        public LFVersionData VersionData { get; set; } = new LFVersionData();
        private object m_createDate;
        private string m_creatorName;
        /// <summary>When the document was made, from the store unless set.</summary>
        public object CreateDate { get { return m_createDate ?? DocInfo.CreationTime; } set { m_createDate = value; } }
        /// <summary>Who made the document, from the store unless set.</summary>
        public string CreatorName { get { return m_creatorName ?? DocInfo.Creator; } set { m_creatorName = value; } }
        /// <summary>Makes this object a copy of the entry p0 named p1 in the folder p2 (CopyOf).</summary>
        public LFProgress CreateCopyOfEx(object p0, object p1, LFFolder p2, int p3)
        {
            return CopyOf(p0, p1, p2, p3);
        }
        /// <summary>Ends this connection's lock (LockObject).</summary>
        public void UnlockObject()
        {
            IsLocked = false;
        }
        /// <summary>Creates the document in the folder p1; p3 renames it to a free name when the name is taken.</summary>
        public void Create(string p0, object p1, object p2, bool p3 = default)
        {
            LFDatabase database = DatabaseOf(p1);
            var info = new Obnevio.RepositoryAccess.DocumentInfo(database.Session);
            info.Create(Obnevio.RepositoryAccess.Folder.GetFolderInfo(((LFEntry)p1).ID, database.Session), p0, "DEFAULT", p3 ? Obnevio.RepositoryAccess.EntryNameOption.AutoRename : Obnevio.RepositoryAccess.EntryNameOption.None);
            Attach(database, info.Id);
        }
        public Lock_Type LockType { get; set; }
        /// <summary>The volume the document's contents are kept in; setting it moves them to that volume.</summary>
        public LFVolume Volume
        {
            get
            {
                Obnevio.RepositoryAccess.VolumeInfo info = Obnevio.RepositoryAccess.Volume.GetInfo(DocInfo.VolumeName, m_database.Session);
                return new LFVolume { ID = info.Id, Name = info.Name, IsMounted = true };
            }
            set
            {
                int id = m_id;
                string name = Obnevio.RepositoryAccess.Volume.GetInfo(value.ID, m_database.Session).Name;
                m_database.Session.Store.Write(data => { Obnevio.RepositoryAccess.Store.Entries.Get(data, id).VolumeName = name; });
            }
        }
        public string OwnerName { get; set; }
        /// <summary>The annotations of a type on the document's pages that the user may see, page by page.</summary>
        public LFAnnotationListing GetAllAnnotations(Annotation_Type p0)
        {
            var listing = new LFAnnotationListing();
            foreach (LFPage page in Pages)
            {
                for (int i = 1; i <= page.get_AnnotationCount(p0); i++)
                {
                    StoredAnnotation a = (StoredAnnotation)page.get_Annotation(p0, i);
                    string text = a.Get("Text", "");
                    listing.Rows.Add(new System.Collections.Generic.Dictionary<Annotation_Column, object>
                    {
                        { Annotation_Column.ANNCOL_PAGE_NUMBER, page.PageNum },
                        { Annotation_Column.ANNCOL_ID, a.ID },
                        { Annotation_Column.ANNCOL_CREATOR_NAME, a.CreatorName },
                        { Annotation_Column.ANNCOL_PROTECTED, a.Protected },
                        { Annotation_Column.ANNCOL_LAST_MODIFIED_TIME, a.LastModified },
                        { Annotation_Column.ANNCOL_ANN_TEXT, a.Comment },
                        { Annotation_Column.ANNCOL_CALLOUT_TEXT, text },
                        { Annotation_Column.ANNCOL_ATTACHMENT_NAME, a.Get("Filename", "") },
                        { Annotation_Column.ANNCOL_STICKY_NOTE_COLOR, a.GetInt("Color", 0) },
                    });
                }
            }
            return listing;
        }
        public int ElectFileSize
        {
            get { return (int)DocInfo.ElecDocumentSize; }
        }
    }
}
