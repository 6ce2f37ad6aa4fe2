// Stand-in for the repository client SDK: a document's persistent lock, who checked it out, and check-in with options.
using System;
using System.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class DocumentInfo
    {
        public bool IsPersistentlyLocked
        {
            get { return Session.Store.Read(data => data.PersistentLocks.ContainsKey(Id)); }
        }

        /// <summary>The document's persistent lock, or null.</summary>
        public PersistentLock PersistentLock
        {
            get
            {
                int id = Id;
                PersistentLockRecord r = Session.Store.Read(data =>
                {
                    PersistentLockRecord x;
                    return data.PersistentLocks.TryGetValue(id, out x) ? x : null;
                });
                return r == null ? null : new PersistentLock(Session, id, r);
            }
        }

        /// <summary>A new persistent lock of the session's user; it is taken when saved.</summary>
        public PersistentLock LockPersistently(string comment, LockExtent extent)
        {
            string sid = Session.Store.Read(data => Session.GetAccount(data).Sid);
            return new PersistentLock(Session, Id, new PersistentLockRecord { EntryId = Id, OwnerSid = sid, Token = Guid.NewGuid().ToString("N"), Comment = comment ?? "", Created = DateTime.UtcNow, Extent = extent }) { Comment = comment };
        }

        /// <summary>The account that checked the document out, or null.</summary>
        public SecurityIdentifier CheckedOutBy
        {
            get { return Record.LockOwnerSid == null ? null : new SecurityIdentifier(Record.LockOwnerSid); }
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
