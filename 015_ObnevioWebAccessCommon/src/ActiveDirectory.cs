using System;
using System.Collections.Generic;
using System.Text;
using LFSO91Lib;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Collections;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// This class represents a single Active Directory search result
    /// </summary>
    public class ActiveDirectoryListEntry
    {
        public string Path;
        public string DN;
        public string DisplayName;
        public string LoginName;
        public string TrusteeID;
        public string Name;
        public System.Security.Principal.SecurityIdentifier SID;
        public bool isUser;
        public string key;
        public bool isDisabled;

        public ActiveDirectoryListEntry()
        {
        }
    }

    /// <summary>
    /// This class is used to handle and search against the Active Directory to map users and groups
    /// </summary>
    public class ActiveDirectoryQuery
    {
        // Search modalities: either anywhere in the username or meta-data, or only the beginning of these fields
        enum SearchMode
        {
            Anywhere,
            StartsWith
        };

        // AD Object Class
        enum ObjectClass
        {
            User = 0,
            Group,
            Computer,
        };

        private string m_domain = string.Empty;

        //this method get list of domains 
        public List<string> GetDomainList()
        {
            // get the domains of the forest we are in, which just so happens to be all the domains we're interested in
            Forest theForest = Forest.GetCurrentForest();
            DomainCollection domainsToSearch = theForest.Domains;  //we'll be searching all domains

            List<string> domains = new List<string>();
            
            foreach (Domain domain in domainsToSearch)
            {
                domains.Add(domain.Name);
            }

            return domains;
        }

        //this method search groups or users
        // SearchByString - this only is used by Repository Security
        public List<ActiveDirectoryListEntry> SearchByString(string domain, bool searchUsers, bool searchGroups, string searchString)
        {
            // don't allow empty strings
            if (String.IsNullOrEmpty(searchString))
            {
                // Rejected because an empty value would build a filter that matches every object
                // of the chosen class.
                throw new ArgumentException(StringTable.GetString("SEARCH_STRING_MAY_NOT_BE_EMPTY"));
            }

            // break apart the domain so that we can properly generate a trustee IDs
            char[] period = { '.' };
            // Only the first label is used as the trustee's domain prefix; for "corp.example.com"
            // that gives "corp".
            string[] domains = domain.Split(period);

            List<ActiveDirectoryListEntry> data = new List<ActiveDirectoryListEntry>();

            DirectoryEntry entry = new DirectoryEntry("LDAP://" + domain);
            DirectorySearcher searcher = new DirectorySearcher(entry);

            // Escaped before it goes into the filter, so '*', '(' , ')' and '\' in the user's text
            // are matched as literal characters.
            string filterValue = EscapeLdapFilterValue(searchString);

            // With StartsWith the leading wildcard is empty and only a trailing '*' is added,
            // giving a prefix match on each attribute.
            SearchMode searchMode = SearchMode.StartsWith;
            //This is a AND query for object class(user & group) and either anr, cn, dn, or samaccountname contains the string
            if (searchUsers && searchGroups)
            {
                searcher.Filter = String.Format("(&(|(objectCategory={0})(objectClass={1}))" +
                    "(|(anr={3}{2}{4})(cn={3}{2}{4})(displayName={3}{2}{4})(samaccountname={3}{2}{4})))",
                    ObjectClass.User.ToString(), ObjectClass.Group.ToString(), filterValue,
                    (searchMode == SearchMode.Anywhere ? "*" : ""), "*");
            }
            else if (searchUsers || searchGroups)
            {
                // Only 1 "objectCategory" condition.
                ObjectClass objectType = searchUsers ? ObjectClass.User : ObjectClass.Group;
                searcher.Filter = String.Format("(&(objectCategory={0})(|(anr={2}{1}{3})(cn={2}{1}{3})(displayName={2}{1}{3})(samaccountname={2}{1}{3})))",
                    objectType.ToString(), filterValue,
                    (searchMode == SearchMode.Anywhere ? "*" : ""), "*");

            }
            else
            {
                // If neither users nor groups are asked for, the caller gets null, not an empty
                // list.
                return null;
            }

            using (SearchResultCollection results = searcher.FindAll())
            foreach (SearchResult r in results)
            {
                DirectoryEntry d = r.GetDirectoryEntry();

                // fill these with user info...
                ActiveDirectoryListEntry entryItem = new ActiveDirectoryListEntry();
                entryItem.Path = d.Path;
                entryItem.DN = (string)d.Properties["distinguishedName"].Value;
                // DisplayName might be empty for the "Administrator" account.
                // Use cn as a substitution. "CN=Administrator" -> "Administrator".
                string displayName = (string)d.Properties["displayName"].Value;
                // The object's Name looks like "CN=Administrator"; Substring(3) drops the "CN="
                // and leaves "Administrator".
                entryItem.DisplayName = string.IsNullOrEmpty(displayName) ? d.Name.Substring(3) : displayName;

                entryItem.LoginName = (string)d.Properties["sAMAccountName"].Value;
                string tempName = displayName;
                // String.Split always returns at least one element, so tempName always comes from
                // the domain and never from the display name.
                if (domains.Length > 0)
                {
                    tempName = domains[0];
                }
                entryItem.TrusteeID = String.Format("{0}\\{1}", tempName, entryItem.LoginName);
                entryItem.Name = d.Name;
                entryItem.isUser = d.SchemaClassName.Equals("user");

                // Spaces become '#' so that the key has no spaces.
                entryItem.key = String.Format("{0}\\{1}", domain, entryItem.LoginName).Replace(' ', '#');

                if (d.SchemaClassName.Equals("group"))
                {
                    //Groups do not have disabled state in Directory Server.
                    entryItem.isDisabled = false;
                }
                else
                {
                    //If the account-disabled flag (2) is set in the userAccountControl attribute then the user object is disabled
                    int attr = (d.Properties["userAccountControl"].Value as int?) ?? 0;
                    // Bit 2 of userAccountControl marks a disabled account; for example 514 (512 +
                    // 2) is disabled and 512 is not.
                    entryItem.isDisabled = (attr & 2) == 2;
                }
                
                data.Add(entryItem);
            }
            return data;

        }

        // escapes characters that have a special meaning in an LDAP search filter
        private static string EscapeLdapFilterValue(string value)
        {
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char ch in value)
            {
                switch (ch)
                {
                    // '\' is escaped as well because it is LDAP's own escape character.
                    case '\\': sb.Append(@"\5c"); break;
                    case '*': sb.Append(@"\2a"); break;
                    case '(': sb.Append(@"\28"); break;
                    case ')': sb.Append(@"\29"); break;
                    case '\0': sb.Append(@"\00"); break;
                    default: sb.Append(ch); break;
                }
            }
            return sb.ToString();
        }


        // This method is used to fill a domains DataSource.

        public static ArrayList DomainsDataSource()
        {
            ArrayList domains = new ArrayList();
            // Any failure while finding the forest's domains gives an empty list instead of an
            // exception.
            try
            {
                // get the domains of the forest we are in, which just so happens to be all the domains we're interested in
                Forest theForest = Forest.GetCurrentForest();
                DomainCollection domainsToSearch = theForest.Domains;  //we'll be searching all domains

                foreach (Domain domain in domainsToSearch)
                {
                    domains.Add(domain.Name);
                }
            }
            catch (Exception)
            {
            }

            return domains;

        }

        public ActiveDirectoryQuery()
        {
        }

        public string Domain
        {
            get { return m_domain; }
            set { m_domain = value; }
        }


    }


}
