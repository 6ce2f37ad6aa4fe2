// Stand-in for the repository client SDK: a document's persistent lock (taken apart from a check-out), who holds it, and check-in with options.
using System.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class DocumentInfo
    {
        public bool IsPersistentlyLocked
        {
            get
            {
                int id = Id;
                return Session.Store.Read(data => Entries.Get(data, id).LockOwnerSid != null && Entries.Get(data, id).LockPersistent);
            }
        }

        /// <summary>The document's persistent lock, or null.</summary>
        public PersistentLock PersistentLock
        {
            get { return IsPersistentlyLocked ? new PersistentLock(Session, Id) : null; }
        }

        /// <summary>A new persistent lock of the session's user; it is taken when saved.</summary>
        public PersistentLock LockPersistently(string comment, LockExtent extent)
        {
            return PersistentLock.New(Session, Id, comment);
        }

        /// <summary>The account that checked the document out, or null.</summary>
        public SecurityIdentifier CheckedOutBy
        {
            get { return IsCheckedOut ? new SecurityIdentifier(Record.LockOwnerSid) : null; }
        }

        /// <summary>Checks the document in; its comment (Comment, saved before) goes with the new version.</summary>
        public void CheckIn(CheckInOptions options)
        {
            CheckIn(Comment);
            if ((options & CheckInOptions.KeepCheckedOut) != 0)
                CheckOut();
        }
    }
}
