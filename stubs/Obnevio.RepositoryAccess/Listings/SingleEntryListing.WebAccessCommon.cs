// Stand-in for the repository client SDK: a listing of the entry at a path.
namespace Obnevio.RepositoryAccess
{
    public partial class SingleEntryListing
    {
        /// <summary>The entry at a full path such as "\Folder\Document"; throws ObjectNotFoundException when there is none.</summary>
        public SingleEntryListing(string path, EntryListingBaseSettings settings, ISession session)
            : this(Entry.GetEntryInfo(path, session).Id, settings, session)
        {
        }
    }
}
