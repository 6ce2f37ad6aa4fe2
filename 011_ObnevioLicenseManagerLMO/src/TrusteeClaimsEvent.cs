/*
 * Turns a service-side trustee claims audit record into a public audit event. The claim set is
 * wrapped as TrusteeClaims, and the trustee's SID, its name and two kind flags are copied
 * alongside. All properties are read-only after construction, the same shape as
 * TrusteeAttributesEvent.
 */
using Obnevio.LicenseManager.LMO.LicenseManagerService;


namespace Obnevio.LicenseManager.LMO
{
    public class TrusteeClaimsEvent : AuditEvent
    {
        private TrusteeClaims m_TrusteeClaims;
        /// <summary>
        /// IsUser and IsGroup come from the source as independent flags; no check ties one to the
        /// other.
        /// </summary>
        private bool m_IsUser;
        private bool m_IsGroup;
        private string m_TrusteeSID;
        private string m_TrusteeName;

        public TrusteeClaims TrusteeClaims
        {
            get
            {
                return m_TrusteeClaims;
            }
        }

        public bool IsUser
        {
            get
            {
                return m_IsUser;
            }
        }

        public bool IsGroup
        {
            get
            {
                return m_IsGroup;
            }
        }

        public string TrusteeSID
        {
            get
            {
                return m_TrusteeSID;
            }
        }

        public string TrusteeName
        {
            get
            {
                return m_TrusteeName;
            }
        }

        internal TrusteeClaimsEvent(LicenseManagerService.TrusteeClaimsEvent trusteeClaimEvent) : base(trusteeClaimEvent.AuditEvent)
        {
            // The source property is named Claims; it is wrapped before the plain values are
            // copied.
            m_TrusteeClaims = new TrusteeClaims(trusteeClaimEvent.Claims);
            m_IsGroup = trusteeClaimEvent.IsGroup;
            m_IsUser = trusteeClaimEvent.IsUser;
            m_TrusteeName = trusteeClaimEvent.TrusteeName;
            m_TrusteeSID = trusteeClaimEvent.TrusteeSID;
        }
    }
}
