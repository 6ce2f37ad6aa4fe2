/*
 * Wraps service-side SAML metadata and the parameters for requesting it. Reads and writes pass
 * straight through to the service objects held inside rather than copying their values.
 */
using System;

namespace Obnevio.LicenseManager.LMO
{
    public class SamlMetadata
    {
        private LicenseManagerService.SamlMetadata m_SamlMetadata;
        private SamlSettings m_SamlSettings;

        public string Certificate { get => m_SamlMetadata.Certificate; }
        public SamlSettings SamlSettings { get => m_SamlSettings; }

        internal SamlMetadata(LicenseManagerService.SamlMetadata metadata)
        {
            m_SamlMetadata = metadata;
            // Settings are wrapped only when present, so SamlSettings is null when the service
            // metadata carries none.
            if (metadata.SamlSettings != null)
            {
                m_SamlSettings = new SamlSettings(metadata.SamlSettings);
            }
        }
    }

    public class SamlMetadataParameters
    {
        private LicenseManagerService.SamlMetadataParameters m_parameters;

        public DateTime? ExpirationDate
        {
            get => m_parameters.ExpirationDate;
            set => m_parameters.ExpirationDate = value;
        }

        /// <summary>
        /// Exposes the same object that the ExpirationDate setter writes to, so changes made
        /// through either one are shared.
        /// </summary>
        public LicenseManagerService.SamlMetadataParameters LicenseManagerParams { get => m_parameters; }

        public SamlMetadataParameters()
        {
            m_parameters = new LicenseManagerService.SamlMetadataParameters();
        }
    }
}
