// Stand-in for the audit service's reader of a claims identity: here the account of this machine that the request runs as (the signed-in name, else the site's own account), with the SIDs S-1-22-1-uid of the user and S-1-22-2-gid of its groups.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;

namespace AuditCommon.Search
{
    public class LfdsClaimsReader : IClaimsReader
    {
        private readonly HashSet<string> m_sids = new HashSet<string>();

        public LfdsClaimsReader(IIdentity identity)
        {
            string name = identity != null && identity.IsAuthenticated ? identity.Name : Environment.UserName;
            name = name.Substring(name.IndexOf('\\') + 1);
            foreach (string line in File.ReadAllLines("/etc/passwd"))
            {
                string[] f = line.Split(':');
                if (f.Length < 4 || f[0] != name) continue;
                m_sids.Add("S-1-22-1-" + f[2]);
                m_sids.Add("S-1-22-2-" + f[3]);
            }
            foreach (string line in File.ReadAllLines("/etc/group"))
            {
                string[] f = line.Split(':');
                if (f.Length >= 4 && Array.IndexOf(f[3].Split(','), name) >= 0) m_sids.Add("S-1-22-2-" + f[2]);
            }
        }

        public bool IsInRole(ITrustee trustee)
        {
            return m_sids.Contains(trustee.TrusteeSid);
        }
    }
}
