// Stand-in for the repository client SDK: the session members the access token report uses.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public partial interface ISession
    {
        Privileges Privileges { get; }
        AuditClasses SuccessAuditMask { get; }
        AuditClasses FailureAuditMask { get; }
        WatermarkCollection GetWatermarks();
    }
}
