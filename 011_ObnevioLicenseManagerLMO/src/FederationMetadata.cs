/*
 * Exposes the issuer, endpoint and certificate strings of a service-side federation metadata
 * record as read-only values. The constructor stores the record as given, and each getter reads it
 * on every call.
 */
using System.Collections.Generic;

namespace Obnevio.LicenseManager.LMO
{
    public class FederationMetadata
    {
        protected LicenseManagerService.FederationMetadata m_FederationMetadata;

        public string Issuer
        {
            get { return m_FederationMetadata.Issuer; }
        }

        public string Endpoint
        {
            get { return m_FederationMetadata.Endpoint; }
        }

        public IEnumerable<string> Base64Certificates
        {
            get { return m_FederationMetadata.Certificates; }
        }

        public FederationMetadata(LicenseManagerService.FederationMetadata metadata)
        {
            m_FederationMetadata = metadata;
        }
    }
}
