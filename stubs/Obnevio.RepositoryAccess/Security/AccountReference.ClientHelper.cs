// Stand-in for the repository client SDK: the directory name of an LDAP account, used by the ClientHelper reports.
namespace Obnevio.RepositoryAccess
{
    public partial class AccountReference
    {
        /// <summary>The name the repository knows an LDAP account by; empty for other accounts.</summary>
        public string LdapFriendlyName
        {
            get { return IsLdapAccountSid(m_sid) && AccountName != m_sid.Value ? AccountName : ""; }
        }
    }
}
