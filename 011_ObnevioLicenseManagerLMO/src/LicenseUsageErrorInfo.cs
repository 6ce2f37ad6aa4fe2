using System;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// This class represents information about a license usage error.
    /// </summary>
    public class LicenseUsageErrorInfo
    {
        /// <summary>
        /// All properties delegate to this service object; nothing is copied, and a null info
        /// throws on first access rather than at construction.
        /// </summary>
        private LicenseManagerService.LicenseUsageErrorInfo m_Info;

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <param name="info"></param>
        internal LicenseUsageErrorInfo(LicenseManagerService.LicenseUsageErrorInfo info)
        {
            m_Info = info;
        }

        /// <summary>
        /// UUID of the license usage that is in error.
        /// </summary>
        public Guid ResourceUuid
        {
            get { return m_Info.ResourceUuid; }
        }

        /// <summary>
        /// UUID of the license block being exceeded.
        /// </summary>
        public Guid LicenseBlockUuid
        {
            get { return m_Info.LicenseBlockUuid; }
        }

        /// <summary>
        /// The amount of this license usage in the lF Web Admin Tool database.
        /// </summary>
        public int AllocatedAmount
        {
            // Compare with LicensedAmount: the error exists because this allocated figure exceeds
            // what the license block allows.
            get { return m_Info.AllocatedAmount; }
        }

        /// <summary>
        /// The amount stated in the license.
        /// </summary>
        public int LicensedAmount
        {
            get { return m_Info.LicensedAmount; }
        }

        /// <summary>
        /// Description summarizing the license usage or usages. This may be null.
        /// </summary>
        public string ContextHint
        {
            // Both hint properties pass through whatever the service sent, so callers must handle
            // null before display.
            get { return m_Info.ContextHint; }
        }

        /// <summary>
        /// Description that identifies the resource impacted. This may be null.
        /// </summary>
        public string ResourceNameHint
        {
            get { return m_Info.ResourceNameHint; }
        }
    }
}
