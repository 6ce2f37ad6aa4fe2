// Stand-in for the repository client SDK: the repository groups an account belongs to or is linked to.
namespace Obnevio.RepositoryAccess
{
    public class LinkedAccounts : AccountReferenceCollection
    {
    }
}
