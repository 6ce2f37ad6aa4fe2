/*
 * Wraps a service-side proxy federated provider record, with each property reading or writing that
 * record directly. Instances are built either around a received record or from an ID plus an
 * identifying attribute source and format, and IdentityProvider.SetProxiedProviders sends a list
 * of them.
 */
namespace Obnevio.LicenseManager.LMO
{
    public class ProxyFederatedProvider
    {
        protected LicenseManagerService.ProxyFederatedProvider m_ProxyFederatedProvider;

        public int ProviderID
        {
            get { return m_ProxyFederatedProvider.ProviderID; }
            set { m_ProxyFederatedProvider.ProviderID = value; }
        }

        public string IdentifyingAttributeSource
        {
            get { return m_ProxyFederatedProvider.IdentifyingAttributeSource; }
            set { m_ProxyFederatedProvider.IdentifyingAttributeSource = value; }
        }

        public string IdentifyingAttributeFormat
        {
            get { return m_ProxyFederatedProvider.IdentifyingAttributeFormat; }
            set { m_ProxyFederatedProvider.IdentifyingAttributeFormat = value; }
        }

        /// <summary>
        /// Keeps the given record as is, so the setters change it in place.
        /// </summary>
        internal ProxyFederatedProvider(LicenseManagerService.ProxyFederatedProvider provider)
        {
            m_ProxyFederatedProvider = provider;
        }

        /// <summary>
        /// All three arguments are written into a fresh record.
        /// </summary>
        public ProxyFederatedProvider(int providerID, string idSource, string idFormat)
        {
            m_ProxyFederatedProvider = new LicenseManagerService.ProxyFederatedProvider();
            m_ProxyFederatedProvider.ProviderID = providerID;
            m_ProxyFederatedProvider.IdentifyingAttributeSource = idSource;
            m_ProxyFederatedProvider.IdentifyingAttributeFormat = idFormat;
        }
    }
}
