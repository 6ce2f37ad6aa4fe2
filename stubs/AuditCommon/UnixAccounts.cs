// Stand-in for the Windows account directory behind the audit service: this machine's users and groups (/etc/passwd, /etc/group) with Unix-style SIDs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;

namespace AuditCommon
{
    public static class UnixAccounts
    {
        /// <summary>One entry per account: TrusteeSid, AccountName, DisplayName, IsUser, IsDisabled.</summary>
        public static List<Dictionary<string, object>> Search(string text, bool users, bool groups)
        {
            var found = new List<Dictionary<string, object>>();
            if (users)
            {
                foreach (string[] f in Read("/etc/passwd", 7))
                {
                    string display = f[4].Split(',')[0];
                    if (display.Length == 0) display = f[0];
                    bool disabled = f[6].EndsWith("nologin") || f[6].EndsWith("false");
                    Add(found, text, "S-1-22-1-" + f[2], f[0], display, true, disabled);
                }
            }
            if (groups)
            {
                foreach (string[] f in Read("/etc/group", 4))
                    Add(found, text, "S-1-22-2-" + f[2], f[0], f[0], false, false);
            }
            return found;
        }

        public static SecurityIdentifier UserSid(string name)
        {
            foreach (string[] f in Read("/etc/passwd", 7))
            {
                if (f[0] == name)
                    return new SecurityIdentifier("S-1-22-1-" + f[2]);
            }
            throw new ArgumentException("No such account: " + name);
        }

        private static void Add(List<Dictionary<string, object>> found, string text, string sid, string account, string display, bool isUser, bool disabled)
        {
            if (!string.IsNullOrEmpty(text) && account.IndexOf(text, StringComparison.OrdinalIgnoreCase) < 0 && display.IndexOf(text, StringComparison.OrdinalIgnoreCase) < 0)
                return;
            found.Add(new Dictionary<string, object>
            {
                { "TrusteeSid", sid }, { "AccountName", Environment.UserDomainName + "\\" + account },
                { "DisplayName", display }, { "IsUser", isUser }, { "IsDisabled", disabled },
            });
        }

        private static IEnumerable<string[]> Read(string file, int fields)
        {
            foreach (string line in File.ReadAllLines(file))
            {
                string[] f = line.Split(':');
                if (f.Length >= fields)
                    yield return f;
            }
        }
    }
}
