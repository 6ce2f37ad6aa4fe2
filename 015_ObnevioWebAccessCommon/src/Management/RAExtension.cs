using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using Obnevio.RepositoryAccess;
using LfPortable.Security.Principal;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// RA extension methods
    /// </summary>
    public static class RAExtension
    {
        /// <summary>
        /// Suffix of LFDS accounts
        /// </summary>
        private const string LfdsSuffix = "@lfds";
        /// <summary>
        /// Gets WebTrusteeType
        /// </summary>
        /// <param name="account">account</param>
        /// <returns>WebTrusteeType</returns>
        public static WebTrusteeType GetTrusteeType(this IAccountReference account)
        {
            // The SID string is checked before the trustee type, so the well-known Everyone and
            // Creator SIDs are classified as those whatever their type.
            return FormatTrusteeType(account.ToSecurityIdentifier().Value, account.TrusteeType, account.IsUser);
        }
        /// <summary>
        /// Gets WebTrusteeType
        /// </summary>
        /// <param name="sid">sid</param>
        /// <param name="repo">WARepository</param>
        /// <returns>WebTrusteeType</returns>
        public static WebTrusteeType GetTrusteeType(this SecurityIdentifier sid, WARepository repo)
        {

            return GetTrusteeType(repo.GetAccountReference(sid));
        }
        /// <summary>
        /// Gets WebTrusteeType
        /// </summary>
        /// <param name="sid">sid</param>
        /// <param name="repo">WARepository</param>
        /// <returns>WebTrusteeType</returns>
        public static WebTrusteeType GetTrusteeType(this LFSecurityIdentifier sid, WARepository repo)
        {
            return GetTrusteeType(repo.GetAccountReference(sid));
        }

        /// <summary>
        /// Formats the trustee type to yield the web trustee type which includes ldap, windows and lfds users.
        /// </summary>
        /// <param name="sid">Security identifier</param>
        /// <param name="type">Trustee type</param>
        /// <param name="isUser">Indicates whether the trustee is a user or a group.</param>
        /// <returns>Web trustee type</returns>
        private static WebTrusteeType FormatTrusteeType(string sid, RepositoryAccess.TrusteeType type, bool isUser)
        {
            // S-1-1-0 is the well-known Everyone SID and S-1-3-0 is Creator Owner. Both take
            // priority over the trustee type.
            if (string.Equals(sid, "S-1-1-0", StringComparison.InvariantCultureIgnoreCase))
                return WebTrusteeType.Everyone;
            else if (string.Equals(sid, "S-1-3-0", StringComparison.InvariantCultureIgnoreCase))
                return WebTrusteeType.Creator;
            else if (type == RepositoryAccess.TrusteeType.ObnevioUser)
                return WebTrusteeType.ObnevioUser;
            else if (type == RepositoryAccess.TrusteeType.ObnevioGroup)
                return WebTrusteeType.ObnevioGroup;
            else if (type == RepositoryAccess.TrusteeType.Ldap)
                return isUser ? WebTrusteeType.LdapUser : WebTrusteeType.LdapGroup;
            else if (type == RepositoryAccess.TrusteeType.Windows)
                return isUser ? WebTrusteeType.WindowsUser : WebTrusteeType.WindowsGroup;
            else if (type == RepositoryAccess.TrusteeType.LFDSAuth)
                return isUser ? WebTrusteeType.LfdsUser : WebTrusteeType.LfdsGroup;
            else
                return WebTrusteeType.Unknown;
        }
        /// <summary>
        /// Gets real name string from SID.
        /// </summary>
        /// <param name="sid">sid</param>
        /// <param name="repo">repo</param>
        /// <returns>the real name</returns>
        public static string GetRealName(this SecurityIdentifier sid, WARepository repo)
        {
            // Any failure in the lookup, such as an unresolvable SID or a session error, makes
            // this return the SID string instead of throwing.
            try
            {
                var info = RepositoryAccess.Trustee.GetInfo(sid, repo.Session);
                switch (info.TrusteeType)
                {
                    // LDAP should be displayed <UserName>
                    case RepositoryAccess.TrusteeType.Ldap:
                        // LDAP trustees show the friendly name rather than the distinguished name,
                        // and LFDS trustees show their LFDS name.
                        return info.LdapFriendlyName;
                    case RepositoryAccess.TrusteeType.LFDSAuth:
                        return info.LfdsName;
                    default:
                        return repo.GetAccountReference(sid).AccountName;
                }

            }
            catch (Exception)
            {
                return sid.Value;
            }
        }

        /// <summary>
        /// Gets real name string from SID.
        /// </summary>
        /// <param name="sid">sid</param>
        /// <param name="repo">repo</param>
        /// <returns>the real name</returns>
        public static string GetRealName(this LFSecurityIdentifier sid, WARepository repo)
        {
            // Converts to a Windows SID and reuses that overload, so it has the same fallback to
            // the SID string.
            return GetRealName(sid.ToSid(), repo);
        }

        /// <summary>
        /// Gets display name.
        /// </summary>
        /// <param name="acct">the account</param>
        /// <returns>the display name</returns>
        public static string GetDisplayName(this IAccountReference acct)
        {
            // Only LDAP accounts use the friendly name; every other type returns the account name.
            if (acct.TrusteeType == RepositoryAccess.TrusteeType.Ldap)
            {
                return acct.LdapFriendlyName;
            }
            return acct.AccountName;
        }

        /// <summary>
        /// Gets the current repository object.
        /// </summary>
        /// <param name="session">Session</param>
        /// <returns>Repository</returns>
        public static RepositoryAccess.Repository GetCurrentRepository(this Session session)
        {
            return new RepositoryAccess.Repository(session);
        }
        /// <summary>
        /// Get all items into array
        /// </summary>
        /// <typeparam name="T">Item type</typeparam>
        /// <param name="reader">Reader</param>
        /// <returns>Array</returns>
        public static T[] GetAllItems<T>(this ObnevioObjectReader<T> reader)
        {
            // The reader is disposed once its items have been copied into the array, so it can't
            // be used afterwards.
            using (reader)
            {
                return reader.ToArray();
            }
        }
        /// <summary>
        /// Enum all LF accounts
        /// </summary>
        /// <param name="session">Session</param>
        /// <returns>All users and groups</returns>
        public static List<IAccountInfo> EnumAllLFAccounts(this Session session)
        {
            using (var users = Account.EnumUsers(session, null))
            using (var groups = Account.EnumGroups(session, null))
            {
                // Union removes duplicates and keeps users ahead of groups. The list is built
                // before both readers are disposed.
                return users.Union(groups).ToList();
            }
        }
        /// <summary>
        /// Returns a value indicating if the account is a group (useful to differentiate between group types).
        /// </summary>
        /// <param name="account">Account</param>
        /// <returns>Indicating if the account is a group</returns>
        public static bool IsGroup(this IAccountReference account)
        {
            string sid = account.ToSecurityIdentifier().Value;
            // Everyone counts as a group. Obnevio accounts are grouped by trustee type alone,
            // while Windows, LDAP and LFDS accounts use the user flag.
            return (account.TrusteeType == RepositoryAccess.TrusteeType.Windows && !account.IsUser) ||
                    (account.TrusteeType == RepositoryAccess.TrusteeType.Ldap && !account.IsUser ||
                    (account.TrusteeType == RepositoryAccess.TrusteeType.LFDSAuth && !account.IsUser) ||
                    account.TrusteeType == RepositoryAccess.TrusteeType.ObnevioGroup ||
                    sid.Equals("S-1-1-0", StringComparison.InvariantCultureIgnoreCase));

        }
    }
}
