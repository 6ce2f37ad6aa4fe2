// Stand-in for the repository client SDK: what happens to a record at the end of its retention.
namespace Obnevio.RepositoryAccess.Records
{
    public enum RetentionInstructions
    {
        NotApplicable = 0,
        Keep,
        Destroy,
        Transfer,
    }
}
