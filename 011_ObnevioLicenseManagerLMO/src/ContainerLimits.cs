using Obnevio.LicenseManager.CrossDomainObject;

using LMS = Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Represents capacity and usage information in the cloud.
    /// This object was used in Repository Access Server for partition JAM actions in previous version.
    /// In current version, this class should not be used.
    /// </summary>
    public class ContainerLimits
    {
        // Member variables
        private LicenseBlockMap m_LicenseBlockMap;
        /// <summary>
        /// Copied once from the service object; there are no setters.
        /// </summary>
        private int m_ContainerID;

        /// <summary>
        /// Gets the list of LicenseBlockMaps, which includes License limit and usage information for the volume.
        /// </summary>
        public LicenseBlockMap LicenseBlockMap
        {
            get { return m_LicenseBlockMap; }
        }

        /// <summary>
        /// Gets the ID of the volume.
        /// </summary>
        public int ContainerID
        {
            get { return m_ContainerID; }
        }

        // Constructors
        internal ContainerLimits(LMS.ContainerLimits containerLimits)
        {
            // The limits are copied into a new LicenseBlockMap; a null Limits gives an empty map.
            m_LicenseBlockMap = new LicenseBlockMap(containerLimits.Limits);
            m_ContainerID = containerLimits.ContainerID;
        }
    }
}
