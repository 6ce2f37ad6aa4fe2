namespace Obnevio.WebAccess.Common
{
    /// <summary>An entry to put into the e-mail basket: its id, pages, whether its electronic file is wanted, the version and its repository.</summary>
    public class AttachmentListUpdateInfo
    {
        public readonly int entryId;
        public readonly string pageRange;
        public readonly bool isEdoc;
        public readonly int version;
        public readonly string repoName;
        public readonly WARepository repo;

        public AttachmentListUpdateInfo(int entryId, string pageRange, bool isEdoc, int version, string repoName, WARepository repo)
        {
            this.entryId = entryId;
            this.pageRange = pageRange;
            this.isEdoc = isEdoc;
            this.version = version;
            this.repoName = repoName;
            this.repo = repo;
        }
    }
}
