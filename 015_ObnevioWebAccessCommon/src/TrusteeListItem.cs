using System;
using Obnevio.WebAccess.Resources;
using System.Text.RegularExpressions;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Models a string being an item in the Trustee List returned to the client
    /// </summary>
    public class TrusteeListItem : IComparable
    {
        /// <summary>
        /// Returns the name which should be displayed on the UI
        /// </summary>
        public readonly string DisplayName;
        /// <summary>
        /// Returns the value which needs to be consumed by whatever that uses this Trustee List. This value is in general independent from the Display Name
        /// </summary>
        public readonly string TrusteeID;

        /// <summary>
        /// The trustee's SID in string form; null for items made without one.
        /// </summary>
        public readonly string SID;

        /// <summary>
        /// Gets the trustee type.
        /// </summary>
        /// <value>The trustee type.</value>
        public readonly Obnevio.RepositoryAccess.TrusteeType TrusteeType;

        /// <summary>
        /// Whether this trustee is an user or not.
        /// </summary>
        public readonly bool IsUser;

        /// <summary>
        /// Gets a value indicating whether this trustee is disabled
        /// </summary>
        /// <value><c>true</c> if this trustee is disabled; otherwise, <c>false</c>.</value>
        public readonly bool IsDisabled;

        /// <summary>
        /// Hash of the display name, type, user flag and disabled flag; TrusteeID is not part of
        /// it, so two items differing only in ID share a key. String hash codes are not stable
        /// across processes, so this must not be persisted.
        /// </summary>
        public int KeyValue
        {
            get
            {
                return string.Format("{0}_{1}_{2}_{3}", DisplayName, TrusteeType.ToString(), IsUser.ToString(), IsDisabled.ToString()).GetHashCode();
            }
        }
        
        /// <summary>
        /// Create a new TrusteeListItem
        /// </summary>
        /// <param name="inDisplayName">Display name of the list item</param>
        /// <param name="inTrusteeID">Trustee ID of the list item</param>
        /// <param name="inTrusteeType">Type of this trustee</param>
        /// <param name="inIsUser">Is this trustee a user?</param>
        /// <param name="inIsDisabled">Is this trustee disabled</param>
        public TrusteeListItem(string inDisplayName, string inTrusteeID, TrusteeListItemType inTrusteeType, bool inIsUser, bool inIsDisabled)
        {
            this.DisplayName = inDisplayName;
            // The ID is deliberately taken from the display name, not inTrusteeID; the inTrusteeID
            // argument is never stored.
            this.TrusteeID = inDisplayName; // Passing the display name cause display name is the only thing that can sort of uniquely identify the trustees in the repo
            this.TrusteeType = inTrusteeType == TrusteeListItemType.DOMAIN_TRUSTEE ? Obnevio.RepositoryAccess.TrusteeType.WindowsAccount : inTrusteeType == TrusteeListItemType.LDAP_TRUSTEE ? Obnevio.RepositoryAccess.TrusteeType.LdapAccount : inIsUser ? Obnevio.RepositoryAccess.TrusteeType.LocalUser : Obnevio.RepositoryAccess.TrusteeType.LocalGroup;
            this.IsUser = inIsUser;
            this.IsDisabled = inIsDisabled;
        }

        /// <summary>
        /// Create a new TrusteeListItem
        /// </summary>
        /// <param name="inADListEntry">AD trustee to be added to list</param>
        public TrusteeListItem(ActiveDirectoryListEntry inADListEntry)
        {
            // Appending the login name in parentheses lets two accounts with the same display name
            // be told apart in the list, e.g. "Pat Lee (plee)".
            this.DisplayName = String.Format("{0} ({1})", inADListEntry.DisplayName, inADListEntry.LoginName);
            this.TrusteeID = inADListEntry.TrusteeID;
            this.SID = inADListEntry.SID?.Value;
            this.TrusteeType = Obnevio.RepositoryAccess.TrusteeType.WindowsAccount;
            this.IsUser = inADListEntry.isUser;
            this.IsDisabled = inADListEntry.isDisabled;
        }

        public TrusteeListItem(LFLDAPListEntry inLDAPEntry)
        {
            this.DisplayName = String.Format("{0} ({1})", inLDAPEntry.Name, inLDAPEntry.DistinguishedName);
            // The distinguished name is used both as the ID and inside the display name.
            this.TrusteeID = inLDAPEntry.DistinguishedName;
            this.SID = inLDAPEntry.SID;
            this.TrusteeType = Obnevio.RepositoryAccess.TrusteeType.LdapAccount;
            // IsDisabled is never assigned here, so it keeps the field default of false.
            this.IsUser = inLDAPEntry.IsUser;
            // LDAP entry will never be disabled (we get to decide this)
        }
        
        /// <summary>
        /// Create a new TrusteeListItem
        /// </summary>
        /// <param name="inLFTrustee">Repository trustee to be added to the list</param>
        public TrusteeListItem(LFSO91Lib.ILFTrustee inLFTrustee)
        {
            this.DisplayName = inLFTrustee.Name;
            // The repository trustee name serves as both display text and ID.
            this.TrusteeID = inLFTrustee.Name; // Yes, there are cases where the trustee ID are different from the repository one. We pass the name because it is the second most unique thing we have for a trustee
            this.TrusteeType = inLFTrustee.IsUser ? Obnevio.RepositoryAccess.TrusteeType.LocalUser : Obnevio.RepositoryAccess.TrusteeType.LocalGroup;
            this.IsUser = inLFTrustee.IsUser;
            // LF Trustee will never be disabled (the authenticator doesn't support that)
            this.IsDisabled = false;
        }


        public TrusteeListItem(string inDisplayName, string inTrusteeID, string inSID, Obnevio.RepositoryAccess.TrusteeType inTrusteeType, bool inIsUser)
        {
            this.DisplayName = inDisplayName;
            this.TrusteeID = inTrusteeID;
            this.SID = inSID;
            this.TrusteeType = inTrusteeType;
            this.IsUser = inIsUser;
        }

        public TrusteeListItem(TrusteeListItem inItem)
        {
            this.DisplayName = inItem.DisplayName;
            this.TrusteeID = inItem.TrusteeID;
            this.SID = inItem.SID;
            this.TrusteeType = inItem.TrusteeType;
            this.IsUser = inItem.IsUser;
            this.IsDisabled = inItem.IsDisabled;
        }

        public TrusteeListItem(AccountReference account)
        {
            this.DisplayName = account.AccountName;
            this.TrusteeID = account.AccountName;
            this.SID = account.ToSecurityIdentifier().ToString();
            this.TrusteeType = account.TrusteeType;
            this.IsUser = account.IsUser;
        }

        public TrusteeListItem(TrusteeInfo trustee)
        {
            // An LDAP account shows its directory name, others their directory service name.
            this.DisplayName = string.IsNullOrEmpty(trustee.LdapFriendlyName) ? trustee.LfdsName : trustee.LdapFriendlyName;
            this.TrusteeID = trustee.LdapDistinguishedName;
            this.SID = trustee.Sid.ToString();
            this.TrusteeType = trustee.TrusteeType;
            this.IsUser = trustee.IsLfdsUser || trustee.IsLdapUser;
        }

        public TrusteeListItem(AccountInfo account)
        {
            this.DisplayName = account.Name;
            this.TrusteeID = account.Name;
            this.SID = account.Sid.ToString();
            this.IsUser = account.TrusteeType == Obnevio.RepositoryAccess.TrusteeType.LocalUser;
            this.TrusteeType = this.IsUser ? Obnevio.RepositoryAccess.TrusteeType.LocalUser : Obnevio.RepositoryAccess.TrusteeType.LocalGroup;
        }

        public TrusteeListItem(LFAccountInfo account)
        {
            this.DisplayName = account.Name;
            this.TrusteeID = account.Name;
            this.SID = account.Sid.ToString();
            this.IsUser = account.IsUser;
            this.IsDisabled = account.IsDisabled;
            this.TrusteeType = AccountReference.IsLFDSAccountSid(account.Sid) ? Obnevio.RepositoryAccess.TrusteeType.LFDSAccount : account.IsUser ? Obnevio.RepositoryAccess.TrusteeType.LocalUser : Obnevio.RepositoryAccess.TrusteeType.LocalGroup;
        }

        /// <summary>
        /// A user or group of the directory service; a trustee that is no User counts as a group.
        /// </summary>
        public TrusteeListItem(Obnevio.LicenseManager.LMO.ITrustee trustee)
        {
            this.DisplayName = trustee.Name;
            this.TrusteeID = trustee.Name;
            this.SID = trustee.SIDString;
            this.TrusteeType = Obnevio.RepositoryAccess.TrusteeType.LFDSAccount;
            this.IsUser = trustee is Obnevio.LicenseManager.LMO.User;
        }

        #region IComparable Members


        /// <summary>
        /// Ordering ignores every character outside A-Z, a-z and 0-9, so "O'Neil (x)" compares as
        /// "ONeilx". Names that differ only in punctuation compare equal. Any non-TrusteeListItem
        /// argument, including null, throws.
        /// </summary>
        public int CompareTo(object other)
        {
            if(other is TrusteeListItem)
            {
                TrusteeListItem otherListItem = (TrusteeListItem)other;
                string myDisplay = Regex.Replace(DisplayName, @"[^A-Za-z0-9]", "");
                string otherDisplay = Regex.Replace(otherListItem.DisplayName, @"[^A-Za-z0-9]", "");
                // string.CompareTo is culture-sensitive, so the order can vary with the thread
                // culture.
                return myDisplay.CompareTo(otherDisplay);
            }
            throw new ArgumentException(StringTable.GetString("OBJECT_IS_NOT_A_TRUSTEELISTITEM"));
        }
        
        #endregion
    }
}
