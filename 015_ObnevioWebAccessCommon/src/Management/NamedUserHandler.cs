using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using Obnevio.RepositoryAccess.Admin;
using LfPortable.Security.Principal;
using Obnevio.WebAccess.Resources;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// A module to handle actions of named users and report information in the form of <see cref="NamedUsersDevice"/>.
    /// </summary>
    public class NamedUserHandler : INamedUser
    {
        /// <summary>
        /// Takes the common name from an LDAP distinguished name, ignoring case. For "CN=Jane
        /// Doe,OU=Staff,DC=corp" the UserName group is "Jane Doe"; names not starting with "CN=" do
        /// not match.
        /// </summary>
        private static Regex LdapNameRegex = new Regex("^CN=(?<UserName>[^,]+).*", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Splits "DOMAIN\account" at the first backslash. For "CORP\jdoe" Domain is "CORP" and
        /// AccName is "jdoe"; a name with no backslash does not match.
        /// </summary>
        private static Regex WinAccNameRege = new Regex(@"^(?<Domain>[^\\]+)\\(?<AccName>.*)", RegexOptions.Compiled);

        /// <summary>
        /// The repository for the action.
        /// </summary>
        private WARepository m_repo;

        /// <summary>
        /// Create a NamedUserHandler.
        /// </summary>
        /// <param name="repo"></param>
        public NamedUserHandler(WARepository repo)
        {
            m_repo = repo;
        }

        /// <summary>
        /// Check if there is any named user defined in the repository.
        /// </summary>
        /// <param name="repository"></param>
        /// <returns></returns>
        public bool HasLFNamedUsers(string repository)
        {
            // The server object is disposed at the end of every call, so each method takes its own
            // server from the repository.
            using (Server server = m_repo.Server)
            {
                ObnevioNamedUserDatabase lnu = ObnevioNamedUserDatabase.GetFromServerInstance(server);
                // The count check skips fetching the collection when no Obnevio named users
                // exist. Repository names are compared ignoring case.
                return lnu.ObnevioUserCount != 0 && lnu.GetObnevioNamedUserCollection().Any(user => user.RepositoryName.Equals(repository, StringComparison.InvariantCultureIgnoreCase));
            }
        }

        /// <summary>
        /// Get named users and devices.
        /// </summary>
        /// <returns></returns>
        public NamedUsersDevice[] GetContents(bool isAvante)
        {
            List<NamedUsersDevice> arry = new List<NamedUsersDevice>();
            // get contents
            using (Server srv = m_repo.Server)
            {
                // LF Named Users
                ObnevioNamedUserDatabase lnu = ObnevioNamedUserDatabase.GetFromServerInstance(srv);
                // A Obnevio named user with no repository name is shown as the localized
                // "unknown" text in parentheses, followed by ":" and the user name.
                arry.AddRange(lnu.GetObnevioNamedUserCollection().Select(user => new NamedUsersDevice()
                {
                    Name = user.Name,
                    Details = $"{(string.IsNullOrEmpty(user.RepositoryName) ? $"({StringTable.GetString("MANAGEMENT_UNKNOW")})" : user.RepositoryName)}:{user.Name}",
                    DeviceType = NamedUsersDevicesType.LFNamedUser,
                    Type = WebTrusteeType.ObnevioUser,
                    Status = user.Status,
                    ReadOnlyAccess = user.Status == NamedUserStatus.ReadOnlyAccess,
                    ID = user.Sid.Value
                }));
                // Windows and LDAP named users are listed only when isAvante is true; otherwise
                // only Obnevio named users are returned.
                if (isAvante)
                {
                    NamedUserDatabase nu = NamedUserDatabase.GetFromServerInstance(srv);
                    arry.AddRange(nu.GetNamedUserCollection().Select(user =>
                     {
                         string name = "";
                         WebTrusteeType type = WebTrusteeType.Unknown;
                         try
                         {
                             // Windows accounts get their display name from an LDAP query on the
                             // account's domain. If no entry is found the name is empty. If the
                             // lookup throws, the stored user name is used instead.
                             if (AccountReference.IsWindowsAccountSid(user.Sid))
                             {
                                 type = WebTrusteeType.WindowsUser;
                                 Match m = WinAccNameRege.Match(user.Name);
                                 Group d = m.Groups["Domain"];
                                 Group a = m.Groups["AccName"];
                                 // When the name has no backslash the groups are empty, so the
                                 // query runs with an empty domain and account.
                                 name = LdapHelper.GetOne(d.Value, $"(&(objectCategory=user)(samAccountName={a}))", new string[] { "name" })?.Properties["name"][0].ToString() ?? string.Empty;
                             }
                             else if (AccountReference.IsLdapAccountSid(user.Sid))
                             {
                                 type = WebTrusteeType.LdapUser;
                                 // The match is run a second time to read the group; an LDAP name
                                 // with no leading CN is shown unchanged.
                                 if (LdapNameRegex.IsMatch(user.Name))
                                     name = LdapNameRegex.Match(user.Name).Groups["UserName"].Value;
                                 else
                                     name = user.Name;
                             }
                             else
                             {
                                 // Named users that are neither Windows nor LDAP accounts are
                                 // skipped; the Where filter below drops these nulls.
                                 return null;
                             }
                         }
                         catch { name = user.Name; }
                         return new NamedUsersDevice()
                         {
                             Name = name,
                             Details = user.Name,
                             DeviceType = NamedUsersDevicesType.NamedUser,
                             Type = type,
                             Status = user.Status,
                             ReadOnlyAccess = user.Status == NamedUserStatus.ReadOnlyAccess,
                             ID = user.Sid.Value
                         };
                     }).Where(user => user != null));
                }
            }
            return arry.ToArray();
        }

        /// <summary>
        /// Delete a list of named users and devices.
        /// </summary>
        /// <param name="entryList"></param>
        public void DeleteNamedUser(NamedUsersDevice[] entryList)
        {
            // Callers that are not system managers get no error; the call returns without doing
            // anything.
            if (m_repo.IsSystemManager)
                using (Server srv = m_repo.Server)
                {
                    foreach (NamedUsersDevice item in entryList)
                    {
                        // Each entry's type chooses which database is changed. Obnevio and
                        // Windows/LDAP users are removed by SID, devices by their raw ID. Entries
                        // of any other type are ignored.
                        switch (item.DeviceType)
                        {
                            case NamedUsersDevicesType.LFNamedUser:
                                ObnevioNamedUserDatabase lnu = ObnevioNamedUserDatabase.GetFromServerInstance(srv);
                                lnu.UnregisterObnevioNamedUser(new SecurityIdentifier(item.ID));
                                break;
                            case NamedUsersDevicesType.NamedUser:
                                NamedUserDatabase nu = NamedUserDatabase.GetFromServerInstance(srv);
                                nu.UnregisterNamedUser(new SecurityIdentifier(item.ID));
                                break;
                            case NamedUsersDevicesType.NamedDevice:
                                NamedDeviceDatabase nd = NamedDeviceDatabase.GetFromServerInstance(srv);
                                nd.UnregisterNamedDevice(item.ID);
                                break;
                        }
                    }
                }
        }

        /// <summary>
        /// Add and remove named users.
        /// </summary>
        /// <param name="appendList"></param>
        /// <param name="removeList"></param>
        public void UpdateNamedUser(WebTypeTrustee[] appendList, WebTypeTrustee[] removeList)
        {
            // As with deletion, callers that are not system managers are ignored without an error.
            if (m_repo.IsSystemManager)
                using (Server srv = m_repo.Server)
                {
                    NamedUserDatabase nude = NamedUserDatabase.GetFromServerInstance(srv);
                    ObnevioNamedUserDatabase lnude = ObnevioNamedUserDatabase.GetFromServerInstance(srv);
                    // Additions run before removals, so a trustee in both lists ends up
                    // unregistered. New users always get full access.
                    foreach (WebTypeTrustee add in appendList)
                    {
                        // Obnevio users are registered by name under this repository; all other
                        // types are registered by their SID.
                        if (add.Type == WebTrusteeType.ObnevioUser)
                            lnude.RegisterObnevioNamedUser(add.Name, m_repo.Name, NamedUserStatus.FullAccess);
                        else
                            nude.RegisterNamedUser(add.Name, new SecurityIdentifier(add.Sid), NamedUserStatus.FullAccess);
                    }
                    foreach (WebTypeTrustee remove in removeList)
                    {
                        if (remove.Type == WebTrusteeType.ObnevioUser)
                            lnude.UnregisterObnevioNamedUser(new SecurityIdentifier(remove.Sid));
                        else
                            nude.UnregisterNamedUser(new SecurityIdentifier(remove.Sid));
                    }
                }
        }
    }
}
