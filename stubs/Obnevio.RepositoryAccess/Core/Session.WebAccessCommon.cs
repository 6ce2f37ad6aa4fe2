// Stand-in for the repository client SDK: the session's rights checks and audit reasons.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using Obnevio.RepositoryAccess.Audit;

namespace Obnevio.RepositoryAccess
{
    public partial class Session
    {
        public SecurityIdentifier UserIdentity { get { return UserSid; } }

        public bool HasAllPrivileges(Privileges privileges)
        {
            return (Privileges & privileges) == privileges;
        }

        public bool HasAnyPrivileges(Privileges privileges)
        {
            return (Privileges & privileges) != 0;
        }

        public bool HasAnyFeatureRights(FeatureRights rights)
        {
            return (FeatureRights & rights) != 0;
        }

        public IEnumerable<Tuple<int, AuditEventType>> GetAuditReasons()
        {
            return Store.Read(data => data.AuditReasons.Select(r => Tuple.Create(r.Id, r.EventType)).ToList());
        }
    }
}
