// Stand-in for the repository server's stamp lists: a public stamp (no owner) or a user's personal one, its image and, for a text stamp, its text.
namespace Obnevio.RepositoryAccess.Store
{
    internal class StampRecord
    {
        public int Id;
        public string Name;
        /// <summary>The SID of the user whose personal stamp it is; null for a public stamp.</summary>
        public string OwnerSid;
        public byte[] Data;
        /// <summary>The text of a stamp drawn from text (which may hold tokens); null for an image stamp.</summary>
        public string Text;
    }
}
