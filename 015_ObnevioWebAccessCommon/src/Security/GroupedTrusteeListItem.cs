/*
 * Extends TrusteeListItem with a list of the groups a trustee belongs to. Each constructor only
 * passes its argument to the matching base constructor, so every instance starts with an empty
 * Groups list that callers fill afterwards.
 */
using Obnevio.LicenseManager.LMO;
using Obnevio.RepositoryAccess;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.Security
{
    using TrusteeType = Obnevio.RepositoryAccess.TrusteeType;

    /// <summary>
    /// Represents a trustee item in a grouped trustee list.
    /// </summary>
    public class GroupedTrusteeListItem : TrusteeListItem
    {
        /// <summary>
        /// The list of groups this trustee belongs to.
        /// </summary>
        public List<TrusteeListItem> Groups = new List<TrusteeListItem>();

        /// <summary>
        /// Field initializers run before the base constructor call, so Groups is already a non-null
        /// list while the base constructor runs.
        /// </summary>
        public GroupedTrusteeListItem(string inDisplayName, string inTrusteeID, string inSID, TrusteeType inTrusteeType, bool inIsUser) : base(inDisplayName, inTrusteeID, inSID, inTrusteeType, inIsUser)
        {
        }

        public GroupedTrusteeListItem(ActiveDirectoryListEntry inADListEntry) : base(inADListEntry)
        {
        }

        public GroupedTrusteeListItem(LFLDAPListEntry inLDAPEntry) : base(inLDAPEntry)
        {
        }

        public GroupedTrusteeListItem(TrusteeInfo trustee) : base(trustee)
        {
        }

        public GroupedTrusteeListItem(AccountReference account) : base(account)
        {
        }

        public GroupedTrusteeListItem(AccountInfo account) : base(account)
        {
        }

        public GroupedTrusteeListItem(LFAccountInfo account) : base(account)
        {
        }

        public GroupedTrusteeListItem(ITrustee account) : base(account)
        {
        }

        /// <summary>
        /// Nothing here copies the Groups of item, so a copy made this way starts with an empty
        /// list of its own.
        /// </summary>
        public GroupedTrusteeListItem(TrusteeListItem item) : base(item)
        {
        }
    }
}
