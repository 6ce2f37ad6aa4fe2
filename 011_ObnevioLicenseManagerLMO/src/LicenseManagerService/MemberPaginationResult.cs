using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class MemberPaginationResult
    {
        public MemberAttributes[] Members { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public Guid QueryKey { get; set; }
        public int TotalNumber { get; set; }
    }
}
