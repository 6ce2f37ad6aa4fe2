/*
 * Wraps a service-side claim mapping record so callers can read and set its target, source and
 * format. Each property reads or writes that record directly, and the internal Mapping property
 * hands the same record back for sending, as IdentityProvider.SetClaimMappings does.
 */
namespace Obnevio.LicenseManager.LMO
{
    public class ClaimMapping
    {
        protected LicenseManagerService.ClaimMapping m_ClaimMapping;

        public string Target
        {
            get { return m_ClaimMapping.Target; }
            set { m_ClaimMapping.Target = value; }
        }

        public string Source
        {
            get { return m_ClaimMapping.Source; }
            set { m_ClaimMapping.Source = value; }
        }

        public string Format
        {
            get { return m_ClaimMapping.Format; }
            set { m_ClaimMapping.Format = value; }
        }

        /// <summary>
        /// Keeps the received record without copying it, so property changes go straight to that
        /// record.
        /// </summary>
        internal ClaimMapping(LicenseManagerService.ClaimMapping mapping)
        {
            m_ClaimMapping = mapping;
        }

        public ClaimMapping()
        {
            m_ClaimMapping = new LicenseManagerService.ClaimMapping();
        }

        public ClaimMapping(string target, string source, string format)
        {
            m_ClaimMapping = new LicenseManagerService.ClaimMapping();
            m_ClaimMapping.Target = target;
            m_ClaimMapping.Source = source;
            m_ClaimMapping.Format = format;
        }

        /// <summary>
        /// Format is not assigned and keeps whatever the new record starts with.
        /// </summary>
        public ClaimMapping(string target, string source)
        {
            m_ClaimMapping = new LicenseManagerService.ClaimMapping();
            m_ClaimMapping.Target = target;
            m_ClaimMapping.Source = source;
        }

        internal LicenseManagerService.ClaimMapping Mapping
        {
            get { return m_ClaimMapping; }
        }
    }
}
