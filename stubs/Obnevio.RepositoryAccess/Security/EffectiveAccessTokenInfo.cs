// Stand-in for the repository client SDK: what an account may do, with its groups taken into account.
using System.Collections.Generic;
using System.Security.Principal;

namespace Obnevio.RepositoryAccess
{
    public partial class EffectiveAccessTokenInfo
    {
        internal EffectiveAccessTokenInfo()
        {
            Tags = new List<AssignedTag>();
            Groups = new List<SecurityIdentifier>();
            Watermarks = new List<string>();
        }

        public List<AssignedTag> Tags { get; private set; }
        public List<SecurityIdentifier> Groups { get; private set; }
        public FeatureRights FeatureRights { get; internal set; }
        public Privileges Privileges { get; internal set; }
        public List<string> Watermarks { get; internal set; }
        public AuditClasses SuccessAuditMasks { get; internal set; }
        public AuditClasses FailureAuditMasks { get; internal set; }
    }
}
