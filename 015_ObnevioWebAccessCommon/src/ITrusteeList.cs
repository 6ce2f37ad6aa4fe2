using System;
using System.Collections.Generic;
using Obnevio.WebAccess.Common;


namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// ITrusteeList lists the methods that are required by a AccessPolicyTrusteeList.
    /// </summary>
    public interface ITrusteeList
    {
        /// <summary>
        /// Determines whether the AccessPolicyTrusteeList is verified.
        /// True if the AccessPolicyTrusteeList has been verified; otherwise, false.
        /// </summary>
        bool Verified { set; get; }

        /// <summary>
        /// Get a list of WATrusteeFor of the AccessPolicyTrusteeList
        /// </summary>
        /// <returns>
        /// An IEnumerable of WATrustees.
        /// </returns>
        IEnumerable<WATrustee> GetTrustees();

        /// <summary>
        /// Add a trustee to this instance of the AccessPolicyTrusteeList.
        /// </summary>
        /// <param name="trusteeName">The the name of the trustee name</param>
        /// <param name="type">The the type of the trustee</param>
        /// <returns>A WATrustee</returns>
        WATrustee AddTrustee(String trusteeName, TrusteeSource type);

        /// <summary>
        /// Remove a trustee with from a list of trustee items. This is a 
        /// utility function, that removes all the trustee, by verifying 
        /// the trustee name is in the list.
        /// </summary>
        /// <param name="trusteeName">Reference to a trustee name</param>
        void RemoveTrustee(string trusteeName);

        /// <summary>
        /// Check to see if the instance of AccessPolicyTrusteeList contains a
        /// trustee of a specifid name and type, by querying the local list and adding it
        /// to the local list.
        /// </summary>
        /// <param name="trusteeName">The name of the trustee</param>
        /// <param name="type">The type of the trustee</param>
        /// <returns>bool of whether the trustee is in the list</returns>
        bool IsTrusteeInTheList(string trusteeName, TrusteeSource type);

        /// <summary>
        /// Check whether this trustee is a member in the Groups or Users repository.
        /// </summary>
        /// <param name="trusteeName">The name of the trustee.</param>
        /// <param name="trusteeID">The SID of the trustee.</param>
        /// <param name="repo">The WARepository that is used to get Trustee factories </param>
        /// <param name="inGroups">True if this trustee is a member group in the groups repository.</param>
        /// <param name="inUsers">True if this trustee is a use in the users repository.</param>
        void IsTrusteeInTheList(string trusteeName, string trusteeID, WARepository repo, out bool inGroups, out bool inUsers);
    }
}
