using System;
using System.Collections.Generic;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class ContainerStats
    {
        public int ContainerID { get; set; }
        public Dictionary<Guid, Dictionary<Guid, int>> ExplicitLimits { get; set; }
        public Dictionary<Guid, Dictionary<Guid, int>> ExplicitUsage { get; set; }
        public Dictionary<Guid, Dictionary<Guid, int>> ParentLimits { get; set; }
        public Dictionary<Guid, Dictionary<Guid, int>> ParentUsage { get; set; }
    }
}
