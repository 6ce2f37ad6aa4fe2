// Stand-in for the repository client SDK: the session members the web app's import and export use.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public partial interface ISession
    {
        /// <summary>The audit classes whose successful actions are audited for the session's user.</summary>
        AuditClasses SuccessAuditMask { get; }
        bool HasAllFeatureRights(FeatureRights rights);
        /// <summary>The watermarks the session's user may apply.</summary>
        IList<string> GetWatermarks();
    }
}
