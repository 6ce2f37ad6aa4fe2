using System;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.Common.Management;

namespace Obnevio.Tests.Management
{
    /// <summary>The management page's repository options, read and set through the library's handlers.</summary>
    public sealed class ManagementDomain : WebAccessDomain
    {
        public string SetPolicyAndLockout(int minimumLength, int maximumAgeDays, int lockoutThreshold)
        {
            try
            {
                PasswordPolicyInfo policy = new TrusteePasswordPolicyHandler(Repository("Repo")).GetPasswordPolicyInfo();
                policy.MinimumPasswordLength = minimumLength;
                policy.MaximumPasswordAgeDays = maximumAgeDays;
                policy.CheckForNameInPassword = true;
                new TrusteePasswordPolicyHandler(Repository("Repo")).SetPasswordPolicyInfo(policy);
                new TrusteeLockoutHandler(Repository("Repo")).SetAccountLockoutInfo(new AccountLockoutInfo { AccountLockoutThreshold = lockoutThreshold, UnusedAccountLockoutDays = 0 });
                return Describe();
            }
            catch (Exception ex)
            {
                return ex.GetType().Name + ": " + ex.Message;
            }
        }

        public string Describe()
        {
            PasswordPolicyInfo policy = new TrusteePasswordPolicyHandler(Repository("Repo")).GetPasswordPolicyInfo();
            AccountLockoutInfo lockout = new TrusteeLockoutHandler(Repository("Repo")).GetAccountLockoutInfo();
            return "length " + policy.MinimumPasswordLength + ", age " + policy.MaximumPasswordAgeDays + ", name check " + policy.CheckForNameInPassword
                + ", lockout after " + lockout.AccountLockoutThreshold;
        }
    }
}
