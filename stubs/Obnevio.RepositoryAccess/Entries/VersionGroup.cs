// Stand-in for the repository client SDK: a group of documents that are versions of one another. The store keeps none, so a group can be named but not read or written.
using System;

namespace Obnevio.RepositoryAccess
{
    public partial class VersionGroup
    {
        public VersionGroup(ISession session)
        {
        }

        public VersionGroup(int id, ISession session)
        {
            throw new ObjectNotFoundException("Version group " + id + " not found.");
        }

        public int Id { get { return 0; } }

        public int MaxVersion { get { return 0; } }

        public System.Collections.Generic.IList<VersionGroupEntry> Versions { get { return new VersionGroupEntry[0]; } }

        public void SetDocumentVersion(int documentId, int version, string comment)
        {
            throw new NotSupportedException("Version groups are not kept by the repository store stand-in.");
        }

        public void Save()
        {
            throw new NotSupportedException("Version groups are not kept by the repository store stand-in.");
        }
    }
}
