using System;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// Serializable so listing results can be copied across process or remoting boundaries; when
    /// truncated is true, listing holds fewer entries than total.
    /// </summary>
    [Serializable()]
    public class WebUserListingDatum
    {
        /// <summary>
        ///  All of the requested users.
        /// </summary>
        public WebTrustee[] listing;

        /// <summary>
        /// True if the number of users exceeds the requested amount.  A datasource administrator can see the maximum number of users allowed by setting the ReturnTruncatedResults setting to true. 
        /// </summary>
        public bool truncated;

        /// <summary>
        /// Total number of users.
        /// </summary>
        public int total;
	}
}
