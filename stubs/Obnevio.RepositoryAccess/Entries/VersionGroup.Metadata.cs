// Stand-in for the repository client SDK: the version group members the metadata service calls (the store keeps no version groups, as in VersionGroup.cs).
using System;
using System.Linq;

namespace Obnevio.RepositoryAccess
{
    public partial class VersionGroup
    {
        public int VersionCount { get { return Versions.Count; } }

        public void SetDocumentVersion(int documentId, int version)
        {
            SetDocumentVersion(documentId, version, "");
        }

        /// <summary>The version number of a document of the group, with its comment; a document not in the group throws.</summary>
        public int GetVersionFromEntryId(int entryId, out string comment)
        {
            VersionGroupEntry entry = Versions.FirstOrDefault(v => v.EntryId == entryId);
            if (entry == null)
                throw new ObjectNotFoundException("Entry " + entryId + " is not in the version group.");
            comment = entry.Note;
            return entry.Version;
        }

        public void RemoveVersion(int version)
        {
            throw new NotSupportedException("Version groups are not kept by the repository store stand-in.");
        }

        public void Delete()
        {
            throw new NotSupportedException("Version groups are not kept by the repository store stand-in.");
        }
    }
}
