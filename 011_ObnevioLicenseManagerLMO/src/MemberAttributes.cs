using System;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Represents the attributes of a Windows account.
    /// </summary>
    public class MemberAttributes
    {
        private LicenseManagerService.MemberAttributes m_MemberAttributes;

        /// <summary>
        /// The SID of the requested trustee.
        /// </summary>
        public string SIDString
        {
            get { return m_MemberAttributes.SIDString; }
        }

        /// <summary>
        /// The name of the account.
        /// </summary>
        public string Name
        {
            get { return m_MemberAttributes.Name; }
        }

        /// <summary>
        /// The account type.
        /// </summary>
        public AccountType AccountType
        {
            // A direct cast of the service integer; a value not defined in AccountType still
            // casts, without validation.
            get { return (AccountType)m_MemberAttributes.AccountType; }
        }

        /// <summary>
        /// The display name of the account.
        /// </summary>
        public string DisplayName
        {
            get { return m_MemberAttributes.DisplayName; }
        }
        
        /// <summary>
        /// Whether the account is disabled.
        /// </summary>
        public bool IsDisabled
        {
            // Bit 0x80 of the service flags marks a disabled account; example: Flags 0x180 gives
            // true here and for IsApplicationAccount.
            get { return (m_MemberAttributes.Flags & 0x80) != 0; }
        }

        /// <summary>
        /// Whether the account is an application account.
        /// </summary>
        public bool IsApplicationAccount
        {
            // Bit 0x100 of the same flags word marks an application account.
            get { return (m_MemberAttributes.Flags & 0x100) != 0; }
        }

        /// <summary>
        /// The licenses the user has GUIDs.
        /// </summary>
        public Guid[] Licenses
        {
            get { return m_MemberAttributes.Licenses; }
        }

        /// <summary>
        /// For internal use only. 
        /// </summary>
        /// <param name="memberAttributes"> The service type object. </param>
        internal MemberAttributes(LicenseManagerService.MemberAttributes memberAttributes)
        {
            m_MemberAttributes = memberAttributes;
        }
    }
}
