// Stand-in for System.DirectoryServices.AccountManagement (absent from Mono): the kind of store a PrincipalContext reaches.
namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType
    {
        Machine = 0,
        Domain = 1,
        ApplicationDirectory = 2,
    }
}
