using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class TrusteeListingHelper
    {
        public int ExclusiveFlags { get; set; }
        public int InclusiveFlags { get; set; }
        public SortCondition[] OrderByList { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public QueryCondition[] QueryConditions { get; set; }
        public Guid QueryKey { get; set; }
    }
}
