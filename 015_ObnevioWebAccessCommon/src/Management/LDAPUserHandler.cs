/*
 * Lists LDAP user trustees from the repository and forwards account creation, XML export and XML
 * import of LDAP users to routines in the base class. GetList and GetTypeList read the secured
 * LDAP accounts, keep entries whose IsLdapUser is true and drop repeated SIDs. GetList also
 * derives Trust, Deny or Inherit from the granted and denied enumerations and formats last logon
 * and logoff times. GetDomains offers one choice per configured server profile.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Resources;
namespace Obnevio.WebAccess.Common.Management
{
    using Trustee = Obnevio.RepositoryAccess.Trustee;
    using TrusteeType = Obnevio.RepositoryAccess.TrusteeType;
    internal class LDAPUserHandler : TrusteeHandlerWindowsBase
	{
		internal LDAPUserHandler(WARepository repConn) : base(repConn)
		{
		}

		/// <summary>
		/// Get the existed LDAP User list from the repository.
		/// </summary>
		/// <returns>The existed LDAP User list.</returns>
		public override WebTrustee[] GetList( )
		{
			List <WebLdapUser> appList = new List <WebLdapUser>();
			
			TrusteeInfo [] grantedAccounts;
            // The three readers are copied into arrays inside their using blocks, so later lookups
            // work on in-memory data after each reader is released.
            using (LdapAccountReferenceReader grantedLdapUsers = Trustee.EnumGrantedLdapAccounts(m_repo.Session, 0, -1))
            {
                grantedAccounts = grantedLdapUsers.ToArray();
            }

            TrusteeInfo[] deniedAccounts;
            using (LdapAccountReferenceReader deniedLdapUsers = Trustee.EnumDeniedLdapAccounts(m_repo.Session, 0, -1))
            {
                deniedAccounts = deniedLdapUsers.ToArray();
            }

            TrusteeInfo[] securedAccounts;
            using (LdapAccountReferenceReader securedLdapUsers = Trustee.EnumSecuredLdapAccounts(m_repo.Session, 0, -1))
            {
                securedAccounts = securedLdapUsers.ToArray();
            }
            
			List<System.Security.Principal.SecurityIdentifier> sids = new List<System.Security.Principal.SecurityIdentifier>();
            string directoryEntryName = string.Empty;
			using (m_repo.Server)
			{
				foreach (TrusteeInfo ldap in securedAccounts)
				{
					// Only user entries from the secured enumeration become rows, one per SID; the
					// granted and denied arrays only classify them.
					if (ldap.IsLdapUser && !sids.Contains(ldap.Sid))
					{
						sids.Add(ldap.Sid);
						WebAuthenticationType authenticationType;
						// Granted wins over denied when a SID is in both lists; a SID in neither
						// reports Inherit.
						if (grantedAccounts.Any(item => item.Sid.Equals(ldap.Sid)))
						{
							authenticationType = WebAuthenticationType.Trust;
						}
						else if (deniedAccounts.Any(item => item.Sid.Equals(ldap.Sid)))
						{
							authenticationType = WebAuthenticationType.Deny;
						}
						else
						{
							authenticationType = WebAuthenticationType.Inherit;
						}
						// DateTime.MinValue marks a time that was never recorded and is shown as
						// the localized NEVER string; otherwise the session locale formats the
						// value. Ticks keeps the raw value either way, which is 0 for MinValue.
						WebLdapUser comp = new WebLdapUser {
							Name = ldap.LdapFriendlyName,
							ID = ldap.Sid.Value,
							Type=WebTrusteeType.LdapUser,
							LdapDistinguishedName = ldap.LdapDistinguishedName,
							AuthenticationType = authenticationType,
							ReadOnlyAccess = ldap.ReadOnlyAccess,
							IsLdapUser = ldap.IsLdapUser,
							LastLogin = new WebDateTime { LocaleFormatedTicks = ldap.LastLogOn.Equals(DateTime.MinValue)
                                ? StringTable.GetString("NEVER") : m_repo.SessionAdapter.GetSessionLocale().Format(ldap.LastLogOn, LocaleFormat.General),
                                Ticks = ldap.LastLogOn.Ticks },

							LastLogout = new WebDateTime { LocaleFormatedTicks = ldap.LastLogOut.Equals(DateTime.MinValue)
                                ? StringTable.GetString("NEVER") : m_repo.SessionAdapter.GetSessionLocale().Format(ldap.LastLogOut, LocaleFormat.General),
                                Ticks = ldap.LastLogOut.Ticks },
							DirectoryEntryName = directoryEntryName
						};

						appList.Add(comp);
					}
				}
			}

			return appList.ToArray();
		}

		public override WebTypeTrustee[] GetTypeList()
		{
			List <WebTypeTrustee> list = new List <WebTypeTrustee>();
			List<System.Security.Principal.SecurityIdentifier> sids = new List<System.Security.Principal.SecurityIdentifier>();

            // Entries are named by friendly name here, whereas the group handler's type list uses
            // distinguished names.
            foreach (TrusteeInfo ldap in Trustee.EnumSecuredLdapAccounts(m_repo.Session, 0, -1))
			{
				if (ldap.IsLdapUser && !sids.Contains(ldap.Sid))
				{
					sids.Add(ldap.Sid);
					WebTypeTrustee item = new WebTypeTrustee 
					{
						Name = ldap.LdapFriendlyName,
						Sid = ldap.Sid.Value,
						Type = WebTrusteeType.LdapUser
					};

					list.Add(item);
				}
			}

			return list.ToArray();
		}

		/// <summary>
		/// Add a new LDAP User account.
		/// </summary>
		/// <param name="info">The user information to add the new account.</param>
		/// <returns>The user's SID.</returns>
		public override string AddAccount(WebTrustee info)
		{
			// The as cast yields null for any trustee that is not a WebWindowsUser, and that null
			// is what reaches AddWindowsLdapAccount.
			WebWindowsUser windowsUser = info as WebWindowsUser;
			return AddWindowsLdapAccount(windowsUser);
		}

        public override Dictionary<string, string> GetDomains()
        {
            var results = new Dictionary<string, string>();

            WebServerProfile[] profiles = MetadataManagementHelper.GetServerProfileHandler(this.m_repo).GetServerProfilesList();
            foreach (var profile in profiles)
            {
                // Each profile maps its name to the same name prefixed with LDAP:, so a profile
                // Corp gives Corp -> LDAP:Corp. Dictionary.Add throws if two profiles share a
                // name.
                results.Add(profile.Name, "LDAP:" + profile.Name);
            }

            return results;
        }

		public override string BuildXMLString(string[] ids)
		{
			// Both XML routines are the shared Windows-account ones, called with
			// TrusteeType.LdapUser.
			return _BuildWindowsAccXMLString(ids, TrusteeType.LdapUser, m_repo);
		}

		public override void AddXMLItems(string strXml, ConflictResolution conflict)
		{
			AddWindowsAccXMLItems(strXml, TrusteeType.LdapUser, conflict, true);
		}
	}
}
