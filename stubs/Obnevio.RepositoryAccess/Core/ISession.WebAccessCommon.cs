// Stand-in for the repository client SDK: the session members the web app's library uses.
using System;
using System.Collections.Generic;
using System.Security.Principal;
using Obnevio.RepositoryAccess.Audit;

namespace Obnevio.RepositoryAccess
{
    public partial interface ISession
    {
        /// <summary>The SID of the session's user.</summary>
        SecurityIdentifier UserIdentity { get; }
        /// <summary>The repository server's version as a number (major * 100 + minor).</summary>
        int ServerVersionNumber { get; }
        FeatureRights FeatureRights { get; }
        bool HasAllPrivileges(Privileges privileges);
        bool HasAnyPrivileges(Privileges privileges);
        bool HasAnyFeatureRights(FeatureRights rights);
        /// <summary>The repository's audit reasons: id and the event they are for.</summary>
        IEnumerable<Tuple<int, AuditEventType>> GetAuditReasons();
        /// <summary>The groups the session's user belongs to, directly or through groups, Everyone included.</summary>
        IReadOnlyCollection<SecurityIdentifier> GetGroupIdentities();
        /// <summary>The tags the session's user may assign or see.</summary>
        TagInfoReader EnumAuthorizedTags();
    }
}
