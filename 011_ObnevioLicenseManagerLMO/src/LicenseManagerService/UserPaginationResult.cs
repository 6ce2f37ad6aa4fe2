using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class UserPaginationResult
    {
        public int PageSize { get; set; }
        public int PageNumber { get; set; }
        public int TotalNumber { get; set; }
        public Guid QueryKey { get; set; }
        public User[] Users { get; set; }
    }
}
