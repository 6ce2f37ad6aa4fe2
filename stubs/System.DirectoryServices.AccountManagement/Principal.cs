// Stand-in for System.DirectoryServices.AccountManagement (absent from Mono): a user or group of the domain.
using System.Collections.Generic;
using System.Security.Principal;

namespace System.DirectoryServices.AccountManagement
{
    public abstract class Principal : IDisposable
    {
        public string Name { get; private set; }
        public string DisplayName { get; private set; }
        public string SamAccountName { get; private set; }
        public string UserPrincipalName { get; private set; }
        public string DistinguishedName { get; private set; }
        public SecurityIdentifier Sid { get; private set; }
        internal PrincipalContext Context { get; set; }

        public void Dispose()
        {
        }

        /// <summary>Finds the user or group whose attribute named by identityType is identityValue; null when none is.</summary>
        public static Principal FindByIdentity(PrincipalContext context, IdentityType identityType, string identityValue)
        {
            var found = context.Query("/principal?type=" + identityType + "&value=" + Uri.EscapeDataString(identityValue)) as Dictionary<string, object>;
            return found == null ? null : FromDirectory(context, found);
        }

        internal static Principal FromDirectory(PrincipalContext context, Dictionary<string, object> values)
        {
            Func<string, object> get = key => { object value; return values.TryGetValue(key, out value) ? value : null; };
            Principal principal = true.Equals(get("IsGroup")) ? (Principal)new GroupPrincipal() : new UserPrincipal();
            principal.Context = context;
            principal.Name = get("Name") as string;
            principal.DisplayName = get("DisplayName") as string;
            principal.SamAccountName = get("SamAccountName") as string;
            principal.UserPrincipalName = get("UserPrincipalName") as string;
            principal.DistinguishedName = get("DistinguishedName") as string;
            principal.Sid = new SecurityIdentifier((string)get("Sid"));
            var user = principal as UserPrincipal;
            if (user != null)
                user.Enabled = !false.Equals(get("Enabled"));
            return principal;
        }
    }
}
