using System;
using System.Collections.Generic;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class ContainerLimits
    {
        public int ContainerID { get; set; }
        public Dictionary<Guid, Dictionary<Guid, int>> Limits { get; set; }
    }
}
