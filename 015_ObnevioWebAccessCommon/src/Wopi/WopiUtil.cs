using System;
using System.Threading;
using Obnevio.Integration.Wopi;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common.Wopi
{
    /// <summary>
    /// The web app's side of the WOPI host for one signed-in repository: check-out as the WOPI
    /// lock, the user's attributes, document look-ups and copies, the connection (its sharing key
    /// is the access token), the URLs of the viewer pages, uploaded files and the lock timer.
    /// </summary>
    public class WopiUtil : WopiUtilBase
    {
        private readonly ConnectionManager m_connectionManager;
        private readonly WARepository m_repository;

        public WopiUtil(ConnectionManager connectionManager, WARepository repository)
        {
            m_connectionManager = connectionManager;
            m_repository = repository;
        }

        public override IWopiCICO CICO { get { return new WopiCICO(m_repository); } }
        public override IWopiUserAttribute UserAttribute { get { return new WopiUserAttribute(m_repository); } }
        public override IWopiEntryOperation EntryOperation { get { return new WopiEntryOperation(m_repository); } }
        public override IWopiConnection Connection { get { return new WopiConnection(m_connectionManager, m_repository); } }
        public override IWopiHostUrl HostUrl { get { return new WopiHostUrl(); } }
        public override IWopiPhysicalFile PhysicalFile { get { return new WopiPhysicalFile(); } }
        public override IWopiLogger Logger { get { return WopiLogger.Instance; } }
        public override IWopiLocksTimer Timer { get { return new WopiLocksTimer(this, m_repository); } }
    }

    /// <summary>The WOPI lock is the document's check-out; the lock id is the check-out's comment.</summary>
    internal class WopiCICO : IWopiCICO
    {
        private readonly WARepository m_repository;

        public WopiCICO(WARepository repository)
        {
            m_repository = repository;
        }

        public bool CheckoutDocument(DocumentInfo document, string comment)
        {
            if (document.IsPersistentlyLocked)
                return false;
            document.CheckOut(comment);
            return true;
        }

        public bool GetCheckoutComment(DocumentInfo document, out string comment)
        {
            document.Refresh();
            comment = document.CheckOutComment;
            return comment != null;
        }

        public bool IsPersistentlyLocked(DocumentInfo document)
        {
            document.Refresh();
            return document.IsPersistentlyLocked;
        }

        public bool IsPersistentlyLockedByMe(DocumentInfo document)
        {
            document.Refresh();
            return document.IsPersistentlyLocked && document.PersistentLock.Owner.Value == m_repository.SessionAdapter.UserIdentity.Value;
        }

        public bool ChangeCheckoutComment(DocumentInfo document, string newComment)
        {
            if (!IsPersistentlyLockedByMe(document))
                return false;
            document.ChangeCheckOutComment(newComment);
            return true;
        }

        public bool CheckinDocument(DocumentInfo document)
        {
            document.CheckIn();
            return true;
        }

        public bool UndoCheckoutDocument(DocumentInfo document)
        {
            document.UndoCheckOut();
            return true;
        }
    }

    /// <summary>The signed-in user's trustee attributes, written by Update.</summary>
    internal class WopiUserAttribute : IWopiUserAttribute
    {
        private readonly WARepository m_repository;
        private TrusteeAttributeCollection m_attributes;

        public WopiUserAttribute(WARepository repository)
        {
            m_repository = repository;
        }

        private TrusteeAttributeCollection Attributes
        {
            get { return m_attributes ?? (m_attributes = Obnevio.RepositoryAccess.Trustee.GetAttributes(new AccountReference(m_repository.SessionAdapter.UserIdentity, m_repository.Session), m_repository.Session)); }
        }

        public void SetUserAttribute(string name, string value)
        {
            Attributes[name] = value;
        }

        public string GetUserAttribute(string name)
        {
            string value;
            return Attributes.TryGetValue(name, out value) ? value : null;
        }

        public void RemoveAttribute(string name)
        {
            Attributes.Remove(name);
        }

        public void Update()
        {
            Attributes.Save();
        }

        public bool RetainEdocFileExtensions
        {
            get { return m_repository.SettingsCache.GetUserSettings(m_repository, true).RetainEdocFileExtensions; }
        }
    }

    internal class WopiEntryOperation : IWopiEntryOperation
    {
        private readonly WARepository m_repository;

        public WopiEntryOperation(WARepository repository)
        {
            m_repository = repository;
        }

        public DocumentInfo GetDocumentInfo(int docId)
        {
            return Document.GetDocumentInfo(docId, m_repository.Session);
        }

        /// <summary>A copy of the document (pages and electronic file) in a folder; the name suggested when it is taken.</summary>
        public int CopyAsNewDocument(DocumentInfo originalDocument, string newDocName, int newParent, EntryNameOption flag, out string suggestedName)
        {
            suggestedName = null;
            FolderInfo folder = Folder.GetFolderInfo(newParent, m_repository.Session);
            DocumentInfo copy = new DocumentInfo(m_repository.Session);
            try
            {
                copy.Create(folder, newDocName, originalDocument.VolumeName, flag);
            }
            catch (ObjectExistsException)
            {
                DocumentInfo probe = new DocumentInfo(m_repository.Session);
                probe.Create(folder, newDocName, originalDocument.VolumeName, EntryNameOption.AutoRename);
                suggestedName = probe.Name;
                probe.Delete();
                return 0;
            }
            if (originalDocument.IsElectronicDocument)
            {
                string mimeType;
                using (System.IO.Stream source = originalDocument.ReadEdoc(out mimeType))
                using (System.IO.Stream target = copy.WriteEdoc(mimeType, source.Length))
                {
                    source.CopyTo(target);
                }
            }
            return copy.Id;
        }

        public string GetDocumentVersionName(string name, int version)
        {
            return string.Format(Resources.StringTable.GetString("DOC_NAME_AND_REV_FORMATTER"), name, version);
        }
    }

    /// <summary>The WOPI access token is the key under which the signed-in connection is shared.</summary>
    internal class WopiConnection : IWopiConnection
    {
        private static readonly TimeSpan s_tokenLifetime = TimeSpan.FromHours(10);
        private readonly ConnectionManager m_connectionManager;
        private readonly WARepository m_repository;

        public WopiConnection(ConnectionManager connectionManager, WARepository repository)
        {
            m_connectionManager = connectionManager;
            m_repository = repository;
        }

        public WARepository GetRepository()
        {
            return m_repository;
        }

        public string GetAccessToken(string repositoryName)
        {
            return m_connectionManager.MakeAvailableForSharing(m_connectionManager.GetRepositoryByName(repositoryName));
        }

        /// <summary>When the token stops being offered to the WOPI client (milliseconds since 1970).</summary>
        public long GetAccessTokenExpiration(string repositoryName, string accessToken)
        {
            return DateTimeOffset.UtcNow.Add(s_tokenLifetime).ToUnixTimeMilliseconds();
        }
    }

    /// <summary>Releases the user's expired WOPI locks when due, then again for the next one to expire.</summary>
    internal class WopiLocksTimer : IWopiLocksTimer
    {
        private static Timer s_timer;
        private static readonly object s_lock = new object();
        private readonly WopiUtilBase m_wopiUtil;
        private readonly WARepository m_repository;

        public WopiLocksTimer(WopiUtilBase wopiUtil, WARepository repository)
        {
            m_wopiUtil = wopiUtil;
            m_repository = repository;
        }

        public void Start(int dueTime)
        {
            lock (s_lock)
            {
                if (s_timer != null)
                    s_timer.Dispose();
                s_timer = new Timer(Release, null, Math.Max(0, dueTime), Timeout.Infinite);
            }
        }

        private void Release(object state)
        {
            try
            {
                if (!ConnectionManager.IsLoggedIn(m_repository))
                    return;
                int next = WopiLockApi.ReleaseAllLocks(m_wopiUtil, true);
                if (next > 0)
                    Start(next);
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
            }
        }
    }
}
