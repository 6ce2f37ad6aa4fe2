// Stand-in for System.DirectoryServices.AccountManagement (absent from Mono): a group of the domain and its direct members.
using System.Collections.Generic;

namespace System.DirectoryServices.AccountManagement
{
    public class GroupPrincipal : Principal
    {
        internal GroupPrincipal()
        {
        }

        /// <summary>An empty group of a domain, to search with (PrincipalSearcher).</summary>
        public GroupPrincipal(PrincipalContext context)
        {
            Context = context;
        }

        /// <summary>The directory stand-in keeps security groups only.</summary>
        public bool? IsSecurityGroup { get; set; }

        /// <summary>The group's direct members, users and groups.</summary>
        public IEnumerable<Principal> Members
        {
            get
            {
                var members = Context.Query("/members?sid=" + Uri.EscapeDataString(Sid.Value)) as object[] ?? new object[0];
                var result = new List<Principal>();
                foreach (Dictionary<string, object> member in members)
                    result.Add(FromDirectory(Context, member));
                return result;
            }
        }

        public static new GroupPrincipal FindByIdentity(PrincipalContext context, IdentityType identityType, string identityValue)
        {
            return Principal.FindByIdentity(context, identityType, identityValue) as GroupPrincipal;
        }
    }
}
