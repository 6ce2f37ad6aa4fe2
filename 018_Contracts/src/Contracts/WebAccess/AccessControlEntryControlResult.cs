/*
 * Serializable result of an access control entry query. It holds a success flag, whether editing
 * is allowed, and per-right items that pair an EntryRights value with its allow and deny flags.
 */
using System;
using Obnevio.RepositoryAccess;

namespace Contracts.WebAccess
{
    [Serializable()]
    public class AccessControlEntryControlResult
    {
        public bool Success { get; set; }
        public AccessControlEntryItem[] aceList { get; set; }
        public bool allowEdit { get; set; }
    }

    public class AccessControlEntryItem
    {
        public EntryRights AccessRight;
        public bool Allow;
        public bool Deny;
        public AccessControlEntryItem(EntryRights accessRight, bool allow, bool deny)
        {
            this.AccessRight = accessRight;
            this.Allow = allow;
            this.Deny = deny;
        }
    }
}
