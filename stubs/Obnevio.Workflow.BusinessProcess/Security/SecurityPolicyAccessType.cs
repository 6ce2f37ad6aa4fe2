// Stand-in for the workflow client SDK: what a business process's security policy grants.
using System;

namespace Obnevio.Workflow.BusinessProcess.Security
{
    [Flags]
    public enum SecurityPolicyAccessType
    {
        View = 1,
        Start = 2
    }
}
