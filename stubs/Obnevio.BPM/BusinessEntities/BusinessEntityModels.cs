// Stand-in for the BPM server client SDK: requests about business entity models; no BPM server is here, so they fail.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obnevio.BPM.BusinessEntities
{
    public static class BusinessEntityModels
    {
        public static Task<BusinessEntityModelInfo> Get(Guid modelId, BPMServerRegistration registration)
        {
            return registration.Unavailable<BusinessEntityModelInfo>();
        }
    }
}
