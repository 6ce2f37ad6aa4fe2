// Stand-in for the BPM server client SDK: requests about case types; no BPM server is here, so they fail.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obnevio.BPM.CaseManagement
{
    public static class CaseTypes
    {
        public static Task<CaseTypeInfo> Get(Guid caseTypeId, BPMServerRegistration registration)
        {
            return registration.Unavailable<CaseTypeInfo>();
        }
    }
}
