using System.Collections.Generic;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// This class represents result of license update.
    /// </summary>
    public class LicenseUpdateResult
    {
        /// <summary>
        /// Both properties are plain settable fields with no defaults, so either may be null unless
        /// the producer fills it.
        /// </summary>
        private List<LicenseUsageErrorInfo> m_LicenseUsageErrorList;
        /// <summary>
        /// gets or sets LicenseUsageErrorList.
        /// </summary>
        public List<LicenseUsageErrorInfo> LicenseUsageErrorList
        {
            get { return m_LicenseUsageErrorList; }
            set { m_LicenseUsageErrorList = value;}
        }

        /// <summary>
        /// Stays null unless the producer assigns it; check it before use.
        /// </summary>
        private MasterLicense m_NewMasterLicense;
        /// <summary>
        /// gets or sets NewMasterLicense.
        /// </summary>
        public MasterLicense NewMasterLicense
        {
            get { return m_NewMasterLicense; }
            set { m_NewMasterLicense = value; }
        }
    }
}
