// Stand-in for the directories the audit service searches: this machine's accounts as the Windows domain; the directory server (LFDS) is not rebuilt and finds no one.
using System;
using System.Collections.Generic;
using AuditCommon;

namespace AuditRemoting
{
    public partial class Directories : IActiveDirectory, IObnevioDirectory
    {
        public List<string> GetDomainList()
        {
            return new List<string> { Environment.UserDomainName };
        }

        List<Dictionary<string, object>> IActiveDirectory.SearchByString(string domain, bool users, bool groups, string text)
        {
            return UnixAccounts.Search(text, users, groups);
        }

        List<Dictionary<string, object>> IObnevioDirectory.SearchByString(string domain, bool users, bool groups, string text)
        {
            return new List<Dictionary<string, object>>();
        }
    }
}
