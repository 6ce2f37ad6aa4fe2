// Stand-in for the repository client SDK: adding a kind of link between entries.
namespace Obnevio.RepositoryAccess
{
    public static partial class EntryLinkType
    {
        /// <summary>Adds a link type with the labels and description of the one given; returns the stored one.</summary>
        public static EntryLinkTypeInfo Create(EntryLinkTypeInfo linkType, bool unused, ISession session)
        {
            var created = new EntryLinkTypeInfo
            {
                SourceLabel = linkType.SourceLabel,
                TargetLabel = linkType.TargetLabel,
                Description = linkType.Description,
                Session = session
            };
            created.Save();
            return GetInfo(created.Id, session);
        }
    }
}
