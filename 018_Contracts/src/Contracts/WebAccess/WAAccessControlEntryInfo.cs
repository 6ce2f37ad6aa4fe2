/*
 * Account and access control entry records. WAAccountReference copies an AccountReference's name,
 * user flag, LDAP friendly name, trustee type and SID string. AccessControlEntryInfo pairs such an
 * account with SID, scope and inheritance fields.
 */
using System.Text;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using Web.Util;

namespace Contracts.WebAccess
{
    public class WAAccountReference
    {
        public string AccountName;
        public bool IsUser;
        public string LdapFriendlyName;
        public TrusteeType TrusteeType;
        public string SID;

        public WAAccountReference(AccountReference actRef)
        {
            AccountName = actRef.AccountName;
            IsUser = actRef.IsUser;
            LdapFriendlyName = actRef.LdapFriendlyName;
            TrusteeType = actRef.TrusteeType;
            SID = actRef.ToSecurityIdentifier().ToString();
            // S-1-1-0 is the well-known Everyone SID, so its account name is replaced by the
            // localized EVERYONE string while the SID stays as is.
            if ("S-1-1-0" == SID)
            {
                AccountName = StringTable.GetString("EVERYONE");
            }
        }

    }

    public class AccessControlEntryInfo
    {
        public WAAccountReference trustee;
        public string sid;
        public string inherited;
        public string scope;
        public EntryAccessScope scopeVal;
        public bool isInherited;
        public bool isDisabled;
    }
}
