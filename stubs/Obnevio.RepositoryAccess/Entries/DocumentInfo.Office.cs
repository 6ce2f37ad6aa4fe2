// Stand-in for the repository client SDK: the document members the Office add-in service calls (current version, lock check, version group, and what the store does not keep; the signing manifest is in DocumentInfo.Sec.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class DocumentInfo
    {
        /// <summary>The number of the newest kept version, 0 when none is kept.</summary>
        public int CurrentVersion
        {
            get { return Record.Versions.Count == 0 ? 0 : Record.Versions.Max(v => v.Version); }
        }

        /// <summary>The store keeps no version groups: a document is in none.</summary>
        public VersionGroup TryGetVersionGroup()
        {
            return null;
        }

        /// <summary>
        /// Fails when another account has the document checked out; the store keeps no session
        /// locks besides check-outs, so there is nothing else to take.
        /// </summary>
        public void LockWithCheck(LockType type)
        {
            int id = Id;
            Session.Store.Read(data => { CheckLock(data, Entries.Get(data, id)); return 0; });
        }

        public void LockWithCheck(LockType type, object lockOwner, object lockComment, LockExtent extent)
        {
            LockWithCheck(type);
        }

        /// <summary>Checks the whole entry out persistently.</summary>
        public PersistentLock LockPersistently(string comment)
        {
            return LockPersistently(comment, LockExtent.EntireEntry);
        }

        public void Revert(int version)
        {
            Revert(version, RevertOptions.None);
        }

        public DocumentDifferenceReport GetVersionDifferences(int version, int otherVersion)
        {
            throw new NotSupportedException("DocumentInfo.GetVersionDifferences is not kept by the repository store stand-in.");
        }

        public IEnumerable<EntryLinkInfo> GetEntryLinks()
        {
            throw new NotSupportedException("DocumentInfo.GetEntryLinks is not kept by the repository store stand-in.");
        }
    }
}
