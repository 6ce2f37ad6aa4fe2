/*
 * Maps LDAP server profiles between the repository's LdapServerProfileInfo records and
 * WebServerProfile objects, so they can be read, listed, created, updated and deleted through the
 * session of the WARepository given to the constructor. The instance methods all share that one
 * stored repository. The static RetrieveLDAPProfile takes its repository as an argument and picks
 * a profile by matching the domain part of an account name. Deletion first gathers the
 * distinguished name of every secured LDAP account and the current profile list. It then refuses
 * to remove a profile that is the last one with its base while an account path still contains that
 * base.
 */
using Obnevio.RepositoryAccess;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Obnevio.WebAccess.Common.Management
{
    using Trustee = Obnevio.RepositoryAccess.Trustee;
    using TrusteeType = Obnevio.RepositoryAccess.TrusteeType;
    public class ServerProfileHandler : IServerProfile
    {
        /// <summary>
        /// Every instance method reads from or writes to the repository through this field's
        /// Session.
        /// </summary>
        private WARepository m_repo;

        internal ServerProfileHandler(WARepository repo)
        {
            m_repo = repo;
        }
  
        public WebServerProfile GetLdapServerProfilesInfo(int id)
        {
            // This summary omits IsUsingTls and the privilege flag, whereas GetServerProfilesInfo
            // fills them.
            LdapServerProfileInfo info = LdapServerProfile.GetInfo(id, m_repo.Session);
            WebServerProfile webInfo = new WebServerProfile()
            {
                ID = id,
                Name = info.Name,
                ServerName = info.ServerName,
                DistinguishedNameBase = info.DistinguishedNameBase,
                SchemaType = (WebLdapSchemaType)info.SchemaType,
                LfsUsername = info.LdapUserName,
                UniqueAttribute = info.UniqueAttribute
            };
            return webInfo;
        }

        /// <summary>
        /// Get the list of LDAP profiles on the server
        /// </summary>
        /// <returns></returns>
        public WebServerProfile[] GetServerProfilesList()
        {
            List<WebServerProfile> infosList = new List<WebServerProfile>();
            using (LdapServerProfileInfoReader reader = LdapServerProfile.EnumLdapServerProfiles(m_repo.Session))
            {
                foreach (LdapServerProfileInfo info in reader)
                {
                    // skip the default LDAP (MaxValue)
                    if (info.Id != int.MaxValue)
                    {
                        infosList.Add(new WebServerProfile()
                        {
                            ID = info.Id,
                            Name = info.Name,
                            DistinguishedNameBase = info.DistinguishedNameBase,
                            IsUsingTls = info.IsUsingTls,
                            ServerName = info.ServerName,
                            SchemaType = (WebLdapSchemaType)info.SchemaType,
                            UniqueAttribute = info.UniqueAttribute
                        });
                    }
                }
            }

            return infosList.ToArray();
        }

        /// <summary>
        /// Retrieve the LDAP profile for a user
        /// </summary>
        /// <param name="strAccountName"></param>
        /// <param name="repo"></param>
        /// <returns></returns>
        public static LdapServerProfileInfo RetrieveLDAPProfile(string strAccountName, WARepository repo)
        {
            // An '@' selects UPN form, so the text after it is compared with each profile's Name;
            // for example "user@corp" yields "corp".
            int pos = strAccountName.IndexOf('@');
            string strName = "Name";
            // If UPN form is not used
            if (pos == -1)
            {
                // See if DN form is used
                pos = strAccountName.IndexOf(',');
                // The text after the first comma is compared with DistinguishedNameBase;
                // "CN=user,DC=corp,DC=local" yields "DC=corp,DC=local". If there is no comma, pos
                // stays -1 and Substring(0) compares the whole account name.
                strName = "DistinguishedNameBase";
            }
            string strDomainBase = strAccountName.Substring(pos + 1);
            LdapServerProfileInfo profileInfo = null;
            using (LdapServerProfileInfoReader reader = LdapServerProfile.EnumLdapServerProfiles(repo.Session))
            {
                foreach (LdapServerProfileInfo info in reader)
                {
                    // Reflection reads whichever property strName names, so one loop serves both
                    // forms.
                    string strComp = (string)typeof(LdapServerProfileInfo).GetProperty(strName).GetValue(info, null);
                    // The match ignores case, and the first matching profile wins; null is
                    // returned when none matches.
                    if (String.Compare(strDomainBase, strComp, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        profileInfo = info;
                        break;
                    }
                }
            }
            return profileInfo;
        }

        public WebServerProfile GetServerProfilesInfo(int id)
        {
            LdapServerProfileInfo info = LdapServerProfile.GetInfo(id, m_repo.Session);
            WebServerProfile webInfo = new WebServerProfile()
            {
                ID = info.Id,
                Name = info.Name,
                DistinguishedNameBase = info.DistinguishedNameBase,
                IsUsingTls = info.IsUsingTls,
                ServerName = info.ServerName,
                SchemaType = (WebLdapSchemaType)info.SchemaType,
                LfsUsername = info.LdapUserName,
                UniqueAttribute = info.UniqueAttribute,
                HasPrivilege_Trustee = m_repo.SessionAdapter.HasAllPrivileges(Privileges.User)
            };
            return webInfo;
        }
 
        public void SetServerProfileInfo(int id, WebServerProfile info)
        {
            // get the original info
            LdapServerProfileInfo repoInfo = LdapServerProfile.GetInfo(id, m_repo.Session);
            repoInfo.Name = info.Name;
            repoInfo.DistinguishedNameBase = info.DistinguishedNameBase;
            repoInfo.ServerName = info.ServerName;
            repoInfo.SchemaType = (LdapSchemaType)info.SchemaType;
            repoInfo.IsUsingTls = info.IsUsingTls;
            repoInfo.LdapUserName = info.LfsUsername;
            repoInfo.UniqueAttribute = info.UniqueAttribute;
            // check for empty password
            if (info.Password != null)
            {
                repoInfo.LdapPassword = info.Password;
            }
            // Nothing is written to the repository until Save, so the field assignments above are
            // only staged on repoInfo.
            repoInfo.Save();
        }

        public int CreateServerProfile(WebServerProfile info)
        {
            // The authentication type is always EffectiveUser here, and a null password or unique
            // attribute is stored as an empty string.
            LdapServerProfileInfo sInfo = new LdapServerProfileInfo()
            {
                DistinguishedNameBase = info.DistinguishedNameBase,
                SchemaType = (LdapSchemaType)info.SchemaType,
                AuthenticationType = LdapAuthenticationType.EffectiveUser,
                ServerName = info.ServerName,
                IsUsingTls = info.IsUsingTls,
                Name = info.Name,
                LdapUserName = info.LfsUsername,
                LdapPassword = info.Password ?? "",
                UniqueAttribute = info.UniqueAttribute ?? ""
            };
            // The caller gets the repository-assigned Id of the new profile.
            return LdapServerProfile.Create(sInfo, m_repo.Session).Id;
        }

        public void DeleteServerProfiles(int[] idList)
        {
            // check if any LDAP user exists for the profile
            List<string> ldapPathList = new List<string>();
            // These distinguished names are checked below for whether any account still depends on
            // a profile's base.
            using (LdapAccountReferenceReader reader = Trustee.EnumSecuredLdapAccounts(m_repo.Session, 0, -1))
            {
                foreach (TrusteeInfo uInfo in reader)
                {
                    ldapPathList.Add(uInfo.LdapDistinguishedName);
                }
            }
            // check if any of the profile will get removed so users will get locked out.
            List<WebServerProfile> profileList = new List<WebServerProfile>();
            foreach (LdapServerProfileInfo sInfo in LdapServerProfile.EnumLdapServerProfiles(m_repo.Session))
            {
                profileList.Add(new WebServerProfile() { ID = sInfo.Id, DistinguishedNameBase = sInfo.DistinguishedNameBase });
            }

            bool delFail = false;
            // get the info for id from the server
            foreach (int id in idList)
            {
                LdapServerProfileInfo sInfo = LdapServerProfile.GetInfo(id, m_repo.Session);
                // Duplicates are counted against the list read before the loop, less the
                // profiles already deleted in this call.
                int count = profileList.Count(l => l.DistinguishedNameBase == sInfo.DistinguishedNameBase);
                // compare the members of ldapPathList to the entry to see if the profile is still being used.
                if (count > 1 || (count == 1 && !ldapPathList.Exists(ldap => ldap.IndexOf(sInfo.DistinguishedNameBase, StringComparison.Ordinal) != -1)))
                {
                    LdapServerProfile.Delete(id, m_repo.Session);
                    // Removing the deleted profile lets a later id with the same base see the
                    // reduced count. For two profiles sharing a base, the first sees 2 and is
                    // deleted; the second then sees 1.
                    profileList.RemoveAll(l => l.ID == id);
                }
                else
                {
                    // A refusal does not stop the loop, so other ids in idList are still deleted
                    // before the exception is thrown.
                    delFail = true;
                }
            }
            // Throw an exception if some LDAP profile deletion was a failure
            if (delFail)
            {
                throw new Exception(Resources.StringTable.GetString("MANAGEMENT_PROFILE_LDAP_EXIST"));
            }
        }
    }
}
