// Stand-in for the audit service's directory search: group members from this machine's /etc/group.
using System;
using System.Collections.Generic;
using System.IO;

namespace AuditRemoting
{
    public partial class Directories
    {
        /// <summary>The accounts listed as members of the group (DOMAIN\name or name); none for an unknown group.</summary>
        public List<ADTrustee> GetMembers(string group)
        {
            string name = group.Substring(group.IndexOf('\\') + 1);
            var members = new List<ADTrustee>();
            foreach (string line in File.ReadAllLines("/etc/group"))
            {
                string[] f = line.Split(':');
                if (f.Length < 4 || f[0] != name) continue;
                foreach (string member in f[3].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    members.Add(new ADTrustee { DisplayName = member });
            }
            return members;
        }
    }
}
