// Stand-in for System.DirectoryServices.AccountManagement (absent from Mono): a user of the domain.
namespace System.DirectoryServices.AccountManagement
{
    public class UserPrincipal : Principal
    {
    }
}
