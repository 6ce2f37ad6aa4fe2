using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class UserListingParameters
    {
        public int? ContainerID { get; set; }
        public int? ID { get; set; }
        public Guid[] Licenses { get; set; }
        public string Name { get; set; }
        public int NameMatchType { get; set; }
        public string Namespace { get; set; }
        public int? NamespaceID { get; set; }
        public int NegFlag { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public int PosFlag { get; set; }
        public int? ProviderID { get; set; }
        public int Quirks { get; set; }
        public string SID { get; set; }
    }
}
