using Obnevio.RepositoryAccess;
using System;
using System.Text.RegularExpressions;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// Well-known SIDs of Everyone and Creator Owner, both as objects and as strings.
    /// </summary>
    [Serializable()]
    public class WebTrusteeSid
    {
        //Sid information is publicly available in the Restricted Web API Documentation
        public readonly static LfPortable.Security.Principal.LFSecurityIdentifier Everyone = new LfPortable.Security.Principal.LFSecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null);
        public readonly static LfPortable.Security.Principal.LFSecurityIdentifier CreateOwner = new LfPortable.Security.Principal.LFSecurityIdentifier(System.Security.Principal.WellKnownSidType.CreatorOwnerSid, null);
        public const string EVERYONE_SID = "S-1-1-0";
        public const string CREATOR_SID = "S-1-3-0";
    }

    /// <summary>
    /// A date sent to the page as server ticks plus a formatted label.
    /// </summary>
    [Serializable()]
    public class WebDateTime
    {
        public String LocaleFormatedTicks; // web layer label
        public long Ticks; // server side object
                           // if Ticks == 0, it means NULL
    }

    /// <summary>
    /// Base of all user and group objects; sorted by name.
    /// </summary>
    [Serializable()]
    public class WebTrustee : IComparable<WebTrustee>
    {
        public String Name;
        public WebDateTime LastLogin;
        public WebDateTime LastLogout;
        public string DirectoryEntryName;
        public TrusteeStatus Status;
        public WebTrusteeType Type;
        public String ID;
        public bool IsDisabled;
        public bool ReadOnlyAccess;
        public WebFeatureRights Features;
        public WebPrivileges Privileges;
        public String[] Groups;
        public String[] AssignedGroups;
        public String[] InheritedGroups;
        public WebSecueTag[] Tags;
        public String[] AssignedTags;
        public String[] AssignedWatermarks;
        public WebAuthenticationType AuthenticationType;

        /// <summary>
        /// Compares names with everything but ASCII letters and digits stripped, so "a.b" and "ab"
        /// tie and are ordered by ID; a null Name throws.
        /// </summary>
        public int CompareTo(WebTrustee other)
        {
            //Only order by Name field
            WebTrustee webTrustee = other;
            String name1 = Regex.Replace(Name, "[^A-Za-z0-9]", "");
            String name2 = Regex.Replace(webTrustee.Name, "[^A-Za-z0-9]", "");

            // String.CompareTo uses the current culture, so order can differ between cultures.
            int comparezero = name1.CompareTo(name2);
            if (comparezero != 0)
            {
                return comparezero;
            }
            else
            {
                //Tie break, order by ID if ID exist
                String id1 = "";
                // A missing ID is compared as empty, sorting before any set ID.
                if (String.IsNullOrEmpty(ID) == false)
                {
                    id1 = ID;
                }
                String id2 = "";
                if (String.IsNullOrEmpty(webTrustee.ID) == false)
                {
                    id2 = webTrustee.ID;
                }
                return id1.CompareTo(id2);
            }
        }
    } // class WebTrustee

    [Serializable()]
    public class WebLfUser : WebTrustee
    {
        public String Description;
        public String[] DomainAccountList; // list of domain account mapped to this LF user
        public bool CanUsePassword; // can the user logon with password, this may be false for MLK or LFDS user
        public bool PasswordNeverExpires; // users can use password and the password never expires
        public bool CanChangePassword; // users must be able to use password and they can change, this may be false for MLK or LFDS user
        public bool MustChangePassword; // users must be able to use password and must change password on next logon
        public bool HasPasswordAgeLimit;
        /// <summary>
        /// Left null unless the password is being changed.
        /// </summary>
        public String Password; // set this field only when changing user's password

        // Passsword settings; these are not set by GetUsers and GetGroups but should be honored when changing user's password
        public int TemporaryPasswordAgeLimit;
        /// <summary>
        /// Password rules to check against when setting a new password.
        /// </summary>
        public int MinimumPasswordLength;
        public int PasswordMinimumCharacterSets;

        public WebNamedUserStatus NamedUserStatus;

        public WebAccessType AccessType;
    }

    [Serializable()]
    public class WebLFGroup : WebTrustee
    {
        public String Description;
        public String[] Members;
        /// <summary>
        /// Domain accounts mapped to this group.
        /// </summary>
        public String[] LinkedAccounts; // list of domain accounts mapped to the LF user group
    }

    /// <summary>
    /// A Windows account known to the repository.
    /// </summary>
    [Serializable()]
    public class WebWindowsUser : WebTrustee
    {
        public String LdapDistinguishedName;
        public WebNamedUserStatus NamedUserStatus;
    }

    /// <summary>
    /// A directory account reached over LDAP.
    /// </summary>
    [Serializable()]
    public class WebLdapUser : WebTrustee
    {
        public String LdapDistinguishedName;
        public bool IsLdapUser;
        public WebNamedUserStatus NamedUserStatus;
    }

    /// <summary>
    /// An account from the directory server.
    /// </summary>
    [Serializable()]
    public class WebLfdsUser : WebTrustee
    {
        public String LfdsOrganization;
        public bool IsLfdsUser;
        public WebNamedUserStatus NamedUserStatus;
    }
}
