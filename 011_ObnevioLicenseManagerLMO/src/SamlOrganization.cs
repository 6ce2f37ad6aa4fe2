/*
 * Wraps a service-side SAML organization record. Name, display name and URL read and write that
 * record directly, and Organization returns the same record.
 */
namespace Obnevio.LicenseManager.LMO
{
    public class SamlOrganization
    {
        protected LicenseManagerService.SamlOrganization m_SamlOrganization;

        public string Name
        {
            get { return m_SamlOrganization.Name; }
            set { m_SamlOrganization.Name = value; }
        }
        public string DisplayName
        {
            get { return m_SamlOrganization.DisplayName; }
            set { m_SamlOrganization.DisplayName = value; }
        }
        public string Url
        {
            get { return m_SamlOrganization.Url; }
            set { m_SamlOrganization.Url = value; }
        }

        internal LicenseManagerService.SamlOrganization Organization
        {
            get { return m_SamlOrganization; }
        }

        /// <summary>
        /// Keeps the received record without copying it, so the setters change it in place.
        /// </summary>
        internal SamlOrganization(LicenseManagerService.SamlOrganization organization)
        {
            m_SamlOrganization = organization;
        }

        /// <summary>
        /// Starts from a new, empty service record.
        /// </summary>
        public SamlOrganization()
        {
            m_SamlOrganization = new LicenseManagerService.SamlOrganization();
        }
    }
}
