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

        /// <summary>This repository server is version 11.0.</summary>
        public int ServerVersionNumber { get { return 1100; } }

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
