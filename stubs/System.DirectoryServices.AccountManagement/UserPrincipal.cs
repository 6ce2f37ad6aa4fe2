// Stand-in for System.DirectoryServices.AccountManagement (absent from Mono): a user of the domain.
namespace System.DirectoryServices.AccountManagement
{
    public class UserPrincipal : Principal
    {
        internal UserPrincipal()
        {
        }

        /// <summary>An empty user of a domain, to search with (PrincipalSearcher).</summary>
        public UserPrincipal(PrincipalContext context)
        {
            Context = context;
        }

        /// <summary>False for a disabled account ("Enabled": false in the directory's data).</summary>
        public bool? Enabled { get; internal set; }
    }
}
