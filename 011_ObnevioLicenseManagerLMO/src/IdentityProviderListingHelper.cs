using System.Collections.Generic;
using System.Linq;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Builds the filter sent when listing identity providers; Types is kept as a local list and
    /// copied into the service object only when ListingObject is read.
    /// </summary>
    public class IdentityProviderListingHelper
    {
        /// <summary>
        /// The listing object used for lookup operations
        /// </summary>
        private LicenseManagerService.IdentityProviderListingHelper m_Object;

        /// <summary>
        /// Whether or not federation will be enabled
        /// </summary>
        public bool FederationEnabled
        {
            get => m_Object.FederationEnabled;
            set { m_Object.FederationEnabled = value; }
        }

        /// <summary>
        /// Whether or not the return value will have the configurations of the identitiy provider
        /// </summary>
        public bool IncludeConfigurations
        {
            get => m_Object.IncludeConfigurations;
            set { m_Object.IncludeConfigurations = value; }
        }

        /// <summary>
        /// Whether or not the return value will have the certificates of the identitiy provider
        /// </summary>
        public bool IncludeCertificates
        {
            get => m_Object.IncludeCertificates;
            set { m_Object.IncludeCertificates = value; }
        }

        /// <summary>
        /// List of identity provider types to include
        /// </summary>
        private List<IdentityProviderType> m_Types;
        /// <summary>
        /// List of identity provider types to include
        /// </summary>
        public List<IdentityProviderType> Types
        {
            // Assigning null keeps the previous copied types on the service object, because
            // ListingObject skips the copy when the list is null.
            get => m_Types;
            set { m_Types = value; }
        }

        /// <summary>
        /// Get the list for use with API calls
        /// </summary>
        internal LicenseManagerService.IdentityProviderListingHelper ListingObject
        {
            get
            {
                // An empty list still copies, sending an empty type array.
                if (m_Types != null)
                {
                    // Casts each value across, which relies on both enums having the same
                    // underlying numbers.
                    m_Object.Types = m_Types.Select(tp => ((LicenseManagerService.IdentityProviderType)tp)).ToArray();
                }

                return m_Object;
            }
        }

        public IdentityProviderListingHelper()
        {
            m_Object = new LicenseManagerService.IdentityProviderListingHelper();
            m_Types = new List<IdentityProviderType>();
        }
    }
}
