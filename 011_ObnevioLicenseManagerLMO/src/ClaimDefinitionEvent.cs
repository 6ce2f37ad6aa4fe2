/*
 * Turns a service-side claim-definition audit record into a public audit event carrying one
 * wrapped ClaimDefinition.
 */
using Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO
{
    public class ClaimDefinitionEvent : AuditEvent
    {
        private ClaimDefinition m_ClaimDefinition;

        public ClaimDefinition ClaimDefinition
        {
            get
            {
                return m_ClaimDefinition;
            }
        }

        internal ClaimDefinitionEvent(LicenseManagerService.ClaimDefinitionEvent claimDefEvent) : base(claimDefEvent.AuditEvent)
        {
            // A new Database instance is created for every event and passed with the service data.
            m_ClaimDefinition = new ClaimDefinition(new Database(), claimDefEvent.ClaimDefinition);
        }
    }
}
