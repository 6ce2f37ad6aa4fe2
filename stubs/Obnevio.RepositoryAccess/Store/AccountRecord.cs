// Stand-in for the repository server's trustee table: one repository user or group.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    internal class AccountRecord
    {
        public int Id;
        public string Name;
        public string Sid;
        public bool IsUser;
        public string PasswordHash;
        public string PasswordSalt;
        public bool IsDisabled;
        public int FeatureRights;
        public int Privileges;
        public int SuccessAuditMask;
        public int FailureAuditMask;
        public List<string> Watermarks = new List<string>();
        /// <summary>For a group, the SIDs of its members.</summary>
        public List<string> Members = new List<string>();
        public List<int> Tags = new List<int>();
    }
}
