// Stand-in for the repository server's entry table: one folder, document, shortcut or record series.
using System;
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    [System.Serializable]
    internal class EntryRecord
    {
        public int Id;
        public string Name;
        public int ParentId;
        public EntryType Type;
        public int Flags;
        public int TargetId;
        public string Uuid;
        public DateTime Created;
        public DateTime Modified;
        public string CreatorSid;
        public string ModifierSid;
        public int TemplateId;
        public string VolumeName = "DEFAULT";
        public string Comment = "";
        public string FilterExpression = "";
        public bool InheritFilter = true;
        public bool IsVersioned;
        public string LockOwnerSid;
        public string LockToken;
        public DateTime LockTime;
        public string LockComment;
        /// <summary>The lock (LockOwnerSid) is a persistent lock: PersistentLock, or a check-out with a comment (an editor's lock).</summary>
        public bool LockPersistent;
        /// <summary>The lock checks the document out (CheckOut); a persistent lock alone does not.</summary>
        public bool LockCheckedOut;
        /// <summary>Field values by field name; a multi-value field holds several values.</summary>
        public Dictionary<string, List<object>> Fields = new Dictionary<string, List<object>>();
        public List<int> Tags = new List<int>();
        public List<AceRecord> Acl = new List<AceRecord>();
        public bool InheritAcl = true;
        public List<PageRecord> Pages = new List<PageRecord>();
        public EdocRecord Edoc;
        public List<VersionRecord> Versions = new List<VersionRecord>();
    }
}
