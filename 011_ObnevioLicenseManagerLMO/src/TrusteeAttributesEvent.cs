/*
 * Turns a service-side trustee attribute audit record into a public audit event. The attribute set
 * is wrapped as TrusteeAttributes, and the trustee's SID, its name and two kind flags are copied
 * alongside. Every property is read-only, so the values are fixed once the constructor has run.
 */
using Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO
{
    public class TrusteeAttributesEvent : AuditEvent
    {
        private TrusteeAttributes m_TrusteeAttributes;
        /// <summary>
        /// IsUser and IsGroup are stored as two separate flags taken straight from the source;
        /// nothing here checks that exactly one of them is true.
        /// </summary>
        private bool m_IsUser;
        private bool m_IsGroup;
        private string m_TrusteeSID;
        private string m_TrusteeName;

        public TrusteeAttributes TrusteeAttributes
        {
            get
            {
                return m_TrusteeAttributes;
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

        internal TrusteeAttributesEvent(LicenseManagerService.TrusteeAttributesEvent trusteeAttrEvent) : base(trusteeAttrEvent.AuditEvent)
        {
            // The source property is named Attributes; the wrapper is built before the flags and
            // strings are copied.
            m_TrusteeAttributes = new TrusteeAttributes(trusteeAttrEvent.Attributes);
            m_IsGroup = trusteeAttrEvent.IsGroup;
            m_IsUser = trusteeAttrEvent.IsUser;
            m_TrusteeName = trusteeAttrEvent.TrusteeName;
            m_TrusteeSID = trusteeAttrEvent.TrusteeSID;

        }
    }
}
