/*
 * Serializable holder for one locked entry: its id, lock type, name, path, owner, lock time as
 * DateTime and string, comment and extension.
 */
using System;

namespace Obnevio.WebAccess.Common.Management
{
    [Serializable()]
    public class LockedDoc
    {
        public int ID;
        public int LockType;
        public string Name;
        public string Path;
        public string Owner;
        public DateTime LockedTime;
        public string LockedTimeString;
        public string Comment;
        public string Extension;
        public string EntryType;
    }
}
