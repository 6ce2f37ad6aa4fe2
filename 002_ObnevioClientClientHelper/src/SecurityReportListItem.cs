/*
 * Turns trustee records from several sources (directory list entries, LDAP entries, repository
 * trustee and account objects) into one read-only shape with a display name, trustee ID, SID,
 * trustee type and user and disabled flags. Every constructor except the copy constructor ends by
 * calling InitName, which derives a punctuation-free SearchName from DisplayName. CompareTo sorts
 * by that name and then by SID, so a sorted list orders alphabetically while ignoring spaces and
 * brackets. GroupedTrusteeListItem adds a Groups list and forwards each of its constructors to the
 * matching base one, so the report code can record which groups reach a user.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.DirectoryServices;

using Obnevio.RepositoryAccess;

namespace Obnevio.Client.ClientHelper
{
    public class TrusteeListItem : IComparable<TrusteeListItem>
    {
        public readonly string DisplayName;
        public readonly string TrusteeID;
        public readonly string SID;
        public readonly TrusteeType TrusteeType;
        public readonly bool IsUser;
        public readonly bool IsDisabled;

        /// <summary>
        /// Holds only the letters and digits of DisplayName, or the empty string when DisplayName
        /// is null or empty. CompareTo relies on it not being null, which holds because every
        /// constructor either calls InitName or copies a value that InitName already set.
        /// </summary>
        private string SearchName = null;

        /// <summary>
        /// Leaves every public field at its default, so SearchName becomes the empty string and
        /// such items sort before named ones.
        /// </summary>
        public TrusteeListItem()
        {
            InitName();
        }

        public TrusteeListItem(TrusteeListItem inItem)
        {
            DisplayName = inItem.DisplayName;
            TrusteeID = inItem.TrusteeID;
            SID = inItem.SID;
            TrusteeType = inItem.TrusteeType;
            IsUser = inItem.IsUser;
            IsDisabled = inItem.IsDisabled;
            // Copies SearchName directly instead of recomputing it, because DisplayName is the
            // same.
            SearchName = inItem.SearchName;
        }

        public TrusteeListItem(string inDisplayName, string inTrusteeID, string inSID, TrusteeType inTrusteeType, bool inIsUser)
        {
            DisplayName = inDisplayName;
            TrusteeID = inTrusteeID;
            SID = inSID;
            TrusteeType = inTrusteeType;
            IsUser = inIsUser;

            InitName();
        }

        public TrusteeListItem(ActiveDirectoryListEntry inADListEntry)
        {
            // Appends the login in brackets: display name Jane Doe with login jdoe gives Jane Doe
            // (jdoe) and a SearchName of JaneDoejdoe.
            DisplayName = string.Format("{0} ({1})", inADListEntry.DisplayName, inADListEntry.LoginName);
            TrusteeID = inADListEntry.TrusteeID;
            SID = inADListEntry.SID;
            TrusteeType = Obnevio.RepositoryAccess.TrusteeType.WindowsAccount;
            IsUser = inADListEntry.isUser;
            IsDisabled = inADListEntry.isDisabled;

            InitName();
        }

        public TrusteeListItem(LFLDAPListEntry inLDAPEntry)
        {
            DisplayName = string.Format("{0} ({1})", inLDAPEntry.Name, inLDAPEntry.DistinguishedName);
            TrusteeID = inLDAPEntry.DistinguishedName;
            SID = inLDAPEntry.SID;
            TrusteeType = Obnevio.RepositoryAccess.TrusteeType.LdapAccount;
            IsUser = inLDAPEntry.IsUser;

            InitName();
        }

        public TrusteeListItem(TrusteeInfo trustee)
        {
            DisplayName = trustee.LdapFriendlyName;

            // Falls back to the repository name when the LDAP friendly name is null or empty.
            if (string.IsNullOrEmpty(DisplayName))
            {
                DisplayName = trustee.LfdsName;
            }

            TrusteeID = trustee.LdapDistinguishedName;
            SID = trustee.Sid.ToString();
            TrusteeType = trustee.TrusteeType;
            IsUser = (trustee.IsLfdsUser || trustee.IsLdapUser);

            InitName();
        }

        public TrusteeListItem(AccountReference account)
        {
            DisplayName = account.AccountName;
            TrusteeID = account.AccountName;
            SID = account.ToSecurityIdentifier().ToString();
            IsUser = account.IsUser;
            TrusteeType = account.TrusteeType;
            IsDisabled = false;

            InitName();
        }

        public TrusteeListItem(AccountInfo account)
        {
            DisplayName = account.Name;
            TrusteeID = account.Name;
            SID = account.Sid.ToString();
            // Only LocalUser counts as a user; any other trustee type from the account is stored
            // as LocalGroup.
            IsUser = account.TrusteeType == Obnevio.RepositoryAccess.TrusteeType.LocalUser;
            TrusteeType = IsUser ? Obnevio.RepositoryAccess.TrusteeType.LocalUser : Obnevio.RepositoryAccess.TrusteeType.LocalGroup;
            IsDisabled = false;

            InitName();
        }

        public TrusteeListItem(LFAccountInfo account)
        {
            DisplayName = account.Name;
            TrusteeID = account.Name;
            SID = account.Sid.ToString();
            IsUser = account.IsUser;

            // An LFDS-style SID takes precedence over the user flag; otherwise the type is
            // LocalUser or LocalGroup, depending on IsUser.
            if (AccountReference.IsLFDSAccountSid(account.Sid))
            {
                TrusteeType = Obnevio.RepositoryAccess.TrusteeType.LFDSAccount;
            }
            else
            {
                TrusteeType = IsUser ? Obnevio.RepositoryAccess.TrusteeType.LocalUser : Obnevio.RepositoryAccess.TrusteeType.LocalGroup;
            }

            IsDisabled = false;

            InitName();
        }

        private void InitName()
        {
            //Non-useable list item type
            if (string.IsNullOrEmpty(DisplayName))
            {
                SearchName = "";
                return;
            }

            //Remove punctuation for searches
            StringBuilder nameBuilder = new StringBuilder();
            // Keeps only characters that Char.IsLetterOrDigit accepts, so Doe, Jane (jdoe) becomes
            // DoeJanejdoe, and names that differ only in punctuation or spacing compare equal.
            for (int i = 0; i < DisplayName.Length; i++)
            {
                char c = DisplayName[i];

                if (Char.IsLetterOrDigit(c))
                {
                    nameBuilder.Append(c);
                }
            }
            SearchName = nameBuilder.ToString();
        }

        #region IComparable<TrusteeListItem> Members

        public int CompareTo(TrusteeListItem other)
        {
            TrusteeListItem otherItem = other;

            // String.CompareTo uses the current culture, so the order follows culture rules rather
            // than raw character codes.
            int iCompare = this.SearchName.CompareTo(other.SearchName);
            if (iCompare != 0)
                return (iCompare);

            // A null SID is treated as empty, so two items with equal search names and no SIDs
            // compare as 0.
            string mySID = "";
            if (!string.IsNullOrEmpty(this.SID))
                mySID = this.SID;

            string otherSID = "";
            if (!string.IsNullOrEmpty(otherItem.SID))
                otherSID = otherItem.SID;

            return mySID.CompareTo(otherSID);
        }

        #endregion
    }

    public class GroupedTrusteeListItem : TrusteeListItem
    {
        /// <summary>
        /// Starts empty for each new item, including copies made through the copy constructor.
        /// SecurityReportManager.TraverseMembership fills it with the requested groups whose
        /// expansion reached this item.
        /// </summary>
        public List<TrusteeListItem> Groups = new List<TrusteeListItem>();

        public GroupedTrusteeListItem(string inDisplayName, string inTrusteeID, string inSID, TrusteeType inTrusteeType, bool inIsUser)
            : base(inDisplayName, inTrusteeID, inSID, inTrusteeType, inIsUser)
        { }

        public GroupedTrusteeListItem(ActiveDirectoryListEntry inADListEntry)
            : base(inADListEntry)
        { }

        public GroupedTrusteeListItem(LFLDAPListEntry inLDAPEntry)
            : base(inLDAPEntry)
        { }

        public GroupedTrusteeListItem(TrusteeInfo trustee)
            : base(trustee)
        { }

        public GroupedTrusteeListItem(AccountReference account)
            : base(account)
        { }

        public GroupedTrusteeListItem(AccountInfo account)
            : base(account)
        { }

        public GroupedTrusteeListItem(LFAccountInfo account)
            : base(account)
        { }

        public GroupedTrusteeListItem(TrusteeListItem item)
            : base(item)
        {
        }
    }
}
