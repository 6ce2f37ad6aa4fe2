// Stand-in for the repository client SDK: entry rights under the names of the newer API.
namespace Obnevio.RepositoryAccess
{
    public static class Rights
    {
        /// <summary>Reading a document's pages and electronic file.</summary>
        public const EntryRights ViewContents = EntryRights.Rea;
    }
}
