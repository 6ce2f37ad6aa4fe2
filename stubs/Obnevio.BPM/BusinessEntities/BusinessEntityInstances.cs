// Stand-in for the BPM server client SDK: requests about business entity instances; no BPM server is here, so they fail.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obnevio.BPM.BusinessEntities
{
    public static class BusinessEntityInstances
    {
        public static Task<BusinessEntityInstanceInfo> Get(Guid modelId, Guid instanceId, BPMServerRegistration registration)
        {
            return registration.Unavailable<BusinessEntityInstanceInfo>();
        }
    }
}
