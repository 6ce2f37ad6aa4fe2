// Stand-in for the BPM server client SDK: requests about cases; no BPM server is here, so they fail.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obnevio.BPM.CaseManagement
{
    public static class Cases
    {
        public static Task<IEnumerable<CaseListInfo>> EnumAllByCaseTypeId(Guid caseTypeId, EntityListingSettings settings, BPMServerRegistration registration)
        {
            return registration.Unavailable<IEnumerable<CaseListInfo>>();
        }

        public static Task<SignedUri> GetCaseLogoUriSigned(Guid caseId, CaseLogoType type, BPMServerRegistration registration)
        {
            return registration.Unavailable<SignedUri>();
        }
    }
}
