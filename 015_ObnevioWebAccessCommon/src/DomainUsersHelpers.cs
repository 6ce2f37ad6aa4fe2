using System;
using System.Text;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;


namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Looks up domain users and groups
    /// </summary>
    public class DomainUsersHelpers
    {
        public static string friendyDomainToLDAPDomain(string friendlyDomainName)
        {
            string strDomain = null;
            try
            {
                DirectoryContext context =
                  new DirectoryContext(DirectoryContextType.Domain,
                                       friendlyDomainName);
                Domain d = Domain.GetDomain(context);
                strDomain = d.Name;
            }
            catch (DirectoryServicesCOMException e)
            {
                Logger.LogException(e);
                // On failure the error message is returned in place of a domain name.
                strDomain = e.Message.ToString();
            }

            return strDomain;
        }


        /// <summary>
        /// Searches the Domain for a specific user and if successful, returns the trustee's path.
        /// </summary>
        /// <param name="domainString">LDAP Domain</param>
        /// <param name="loginName">The name of the Trustee</param>
        /// <returns>Trustee LDAP path</returns>
        public static string LookupTrusteePath(string domainString, string loginName)
        {

            System.DirectoryServices.SearchResult oResults = null;
            DirectoryEntry startHere = null;

            try
            {


                startHere = new DirectoryEntry("LDAP://" + domainString);
                DirectorySearcher deSearch = new DirectorySearcher(startHere);
                // Finds a user or group by account name; the name is escaped so its characters
                // cannot alter the filter.
                deSearch.Filter = String.Format("(&(|(objectCategory={0})(objectClass={1}))(samaccountname={2}))",
                    "user",
                    "group",
                    EscapeLdapFilterValue(loginName));
                oResults = deSearch.FindOne();
                if (oResults != null)
                {
                    DirectoryEntry oRetDirEntry = oResults.GetDirectoryEntry();
                    return oRetDirEntry.Path;
                }
                else
                {
                    // An empty string means no match or a directory error.
                    return "";
                }
            }
            catch (DirectoryServicesCOMException e)
            {
                Logger.LogException(e);
                return "";
            }
        }

        /// <summary>
        /// Searches the Domain for a specific user and if successful, returns whether it's a user (true) or group (false).
        /// </summary>
        /// <param name="domainString">LDAP Domain</param>
        /// <param name="loginName">The name of the Trustee</param>
        /// <returns>whether what the wizard found was a user or a group</returns>
        public static bool LookupTrusteeIsUser(string domainString, string loginName)
        {

            System.DirectoryServices.SearchResult oResults = null;
            DirectoryEntry startHere = null;

            try
            {
                startHere = new DirectoryEntry("LDAP://" + domainString);

                DirectorySearcher deSearch = new DirectorySearcher(startHere);
                deSearch.Filter = String.Format("(&(|(objectCategory={0})(objectClass={1}))(samaccountname={2}))",
                    "user",
                    "group",
                    EscapeLdapFilterValue(loginName));
                oResults = deSearch.FindOne();
                if (oResults != null)
                {
                    DirectoryEntry oRetDirEntry = oResults.GetDirectoryEntry();
                    return oRetDirEntry.SchemaClassName.Equals("user");
                }
            }
            catch (DirectoryServicesCOMException e)
            {
                Logger.LogException(e);
            }
            // Also true when nothing is found or the search fails, so a missing trustee looks like
            // a user.
            return true;

        }

        /// <summary>
        /// Escapes the characters that have a special meaning in an LDAP search filter.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            // Null and empty values are returned unchanged.
            if (string.IsNullOrEmpty(value))
                return value;

            StringBuilder escaped = new StringBuilder(value.Length);
            foreach (char ch in value)
            {
                switch (ch)
                {
                    case '\\':
                        // Each special character becomes a backslash and its two-digit hex code.
                        escaped.Append("\\5c");
                        break;
                    case '*':
                        escaped.Append("\\2a");
                        break;
                    case '(':
                        escaped.Append("\\28");
                        break;
                    case ')':
                        escaped.Append("\\29");
                        break;
                    case '\0':
                        escaped.Append("\\00");
                        break;
                    default:
                        escaped.Append(ch);
                        break;
                }
            }
            return escaped.ToString();
        }
    }

}
