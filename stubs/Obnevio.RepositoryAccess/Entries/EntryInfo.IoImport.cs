// Stand-in for the repository client SDK: the volume an entry's contents are kept in, and links made from an entry.
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class EntryInfo
    {
        public string VolumeName { get { return Record.VolumeName; } }

        /// <summary>Links this entry (the source) to the target at once, with the link type and description.</summary>
        public void CreateLinkTo(EntryInfo target, int linkTypeId, string description)
        {
            int sourceId = Id, targetId = target.Id;
            Session.Store.Write(data =>
            {
                Entries.Demand(data, Session, Entries.Get(data, sourceId), EntryRights.WMe);
                data.EntryLinks.Add(new EntryLinkRecord { Id = data.NextLinkId++, SourceId = sourceId, TargetId = targetId, LinkTypeId = linkTypeId, Properties = description ?? "" });
            });
        }
    }
}
