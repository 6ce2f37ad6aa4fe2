// Stand-in for the repository client SDK: a tag held by an account.
namespace Obnevio.RepositoryAccess
{
    public partial class AssignedTag
    {
        internal AssignedTag(int tagId, string tagName, bool isSecure)
        {
            TagId = tagId;
            TagName = tagName;
            IsSecure = isSecure;
        }

        public int TagId { get; private set; }
        public string TagName { get; private set; }
        public bool IsSecure { get; private set; }
    }
}
