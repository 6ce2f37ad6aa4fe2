// Stand-in for the repository server's trustee table: what the administration pages keep of a trustee beside its account record.
using System;
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    internal class TrusteeExtraRecord
    {
        public string Description = "";
        public bool ReadOnlyAccess;
        public bool AuditMaskAssigned;
        public DateTime LastLogOn;
        public DateTime LastLogOut;
        /// <summary>For a repository group, the SIDs of the directory accounts linked to it.</summary>
        public List<string> LinkedAccounts = new List<string>();
        /// <summary>Web sign-in of a directory account: 0 not set, 1 granted, 2 denied.</summary>
        public int LogOnAccess;
        /// <summary>The named user licence registered for the account (NamedUserStatus).</summary>
        public int NamedUserStatus;
    }
}
