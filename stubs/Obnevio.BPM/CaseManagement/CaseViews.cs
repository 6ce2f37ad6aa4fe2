// Stand-in for the BPM server client SDK: requests about case views; no BPM server is here, so they fail.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obnevio.BPM.CaseManagement
{
    public static class CaseViews
    {
        public static Task<CaseViewInfo> GetDefaultCaseView(Guid caseTypeId, BPMServerRegistration registration)
        {
            return registration.Unavailable<CaseViewInfo>();
        }

        public static Task<List<CaseViewTransitionInfo>> GetViewTransitions(Guid viewId, BPMServerRegistration registration)
        {
            return registration.Unavailable<List<CaseViewTransitionInfo>>();
        }

        public static Task<CaseViewTransitionInfo> UploadTransitionFile(Guid viewId, string name, CaseViewUploadInfo upload, BPMServerRegistration registration)
        {
            return registration.Unavailable<CaseViewTransitionInfo>();
        }

        public static Task<TransformedViewInfo> TransformCaseView(Guid viewId, string transitionName, BPMServerRegistration registration)
        {
            return registration.Unavailable<TransformedViewInfo>();
        }

        public static Task<TransformedViewInfo> TransformCaseViewByCase(Guid viewId, string transitionName, Guid caseId, BPMServerRegistration registration)
        {
            return registration.Unavailable<TransformedViewInfo>();
        }
    }
}
