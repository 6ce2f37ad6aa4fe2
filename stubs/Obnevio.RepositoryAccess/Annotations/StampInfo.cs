// Stand-in for the repository client SDK: a stamp of the repository's public list or of a user's personal list.
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public class StampInfo
    {
        internal StampInfo(StampRecord record)
        {
            Id = record.Id;
            Name = record.Name;
            IsPublic = record.OwnerSid == null;
            ImageData = record.Data;
            Text = record.Text;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public bool IsPublic { get; private set; }
        public byte[] ImageData { get; private set; }
        /// <summary>The text a text stamp is drawn from (null for an image stamp).</summary>
        public string Text { get; private set; }
    }
}
