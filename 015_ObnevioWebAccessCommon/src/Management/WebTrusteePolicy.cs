/*
 * Serializable holders for password-policy and lockout numbers, for a named item with the trustees
 * it applies to, and for a group's available and member trustee lists.
 */
using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.Management
{
    [Serializable()]
    public class PasswordPolicyInfo
    {
        public int MaximumPasswordAgeDays;
        public int PasswordExpirationWarningDays;
        public int PasswordReuseCheckDays;
        public int PasswordMinimumCharacterSets;
        public int MinimumPasswordLength;
        public bool CheckForNameInPassword;
    }

    [Serializable()]
    public class AccountLockoutInfo
    {
        public int AccountLockoutThreshold;
        public int UnusedAccountLockoutDays;
    }

    /// <summary>
    /// A named item and the trustees it applies to; like its neighbours it is marked
    /// serializable.
    /// </summary>
    [Serializable()]
    public class EffectiveInfo
    {
        public string Name;
        public int ID;
        public bool Inherited;
        /// <summary>
        /// Starts as an empty list, like WebEffectiveRights.Trustees, so trustees can be added
        /// without a null check.
        /// </summary>
        public List<WebTypeTrustee> Trustees = new List<WebTypeTrustee>();
    }

    [Serializable()]
    public class GroupMembers
    {
        public String ID;
        public WebTypeTrustee[] AvailableList;
        public WebTypeTrustee[] MemberList;
        /// <summary>
        /// Truncated travels with the two trustee arrays as a plain flag; nothing in this type sets
        /// it.
        /// </summary>
        public bool Truncated;
    }
}
