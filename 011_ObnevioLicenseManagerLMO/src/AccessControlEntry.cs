using LF = Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Represents an access control entry.
    /// </summary>
    public class AccessControlEntry
    {
        /// <summary>
        /// The wrapper reads and writes this service contract directly, so any change is seen by
        /// whoever else holds the same instance.
        /// </summary>
        private LF.AccessControlEntry m_ACE;

        /// <summary>
        /// Gets or sets the SID of the trustee.
        /// </summary>
        public string SID
        {
            get
            {
                return m_ACE.SID;
            }
            set
            {
                m_ACE.SID = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the trustee. This is a hint only and does not affect security.
        /// </summary>
        public string AccountNameHint
        {
            get
            {
                return m_ACE.AccountNameHint;
            }
            set
            {
                m_ACE.AccountNameHint = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of account of the trustee. This is a hint only and does not affect security.
        /// </summary>
        public int AccountTypeHint
        {
            get
            {
                return m_ACE.AccountTypeHint;
            }
            set
            {
                m_ACE.AccountTypeHint = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of this ace. Allow or Deny.
        /// </summary>
        public ACEType ACEType
        {
            get
            {
                // Any int from the service is cast without a range check, so the result may not be
                // a named ACEType value.
                return (ACEType)m_ACE.ACEType;
            }
            set
            {
                m_ACE.ACEType = (int)value;
            }
        }

        /// <summary>
        /// Gets or sets the access mask.
        /// </summary>
        public int AccessMask
        {
            get
            {
                return m_ACE.AccessMask;
            }
            set
            {
                m_ACE.AccessMask = value;
            }
        }

        internal LF.AccessControlEntry ACE
        {
            get
            {
                return m_ACE;
            }
        }

        /// <summary>
        /// Instantated an empty AccessControlEntry.
        /// </summary>
        public AccessControlEntry()
        {
            m_ACE = new LF.AccessControlEntry();
        }

        /// <summary>
        /// The instance passed in is kept, not copied, so this object and the caller share it.
        /// </summary>
        internal AccessControlEntry(LF.AccessControlEntry ace)
        {
            m_ACE = ace;
        }
    }
}
