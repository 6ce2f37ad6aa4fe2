namespace Obnevio.WebAccess.Common
{
    public partial class MetadataServiceManager
    {
        /// <summary>
        /// Drops what is kept of the entry's metadata for the metadata service; the manager keeps
        /// none of its own, so a later read goes to the repository.
        /// </summary>
        public void InvalidMetadataCache(string repositoryName, int entryId)
        {
        }
    }
}
