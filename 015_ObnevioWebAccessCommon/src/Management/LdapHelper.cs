using System.Collections;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// Provide a series of common static functions about LDAP.
    /// </summary>
    public static class LdapHelper
    {
        /// <summary>
        /// Cached after first successful lookup; an empty domain name is looked up again on each
        /// access.
        /// </summary>
        private static string currentDomainName;

        /// <summary>
        /// The current computer's domain name.
        /// </summary>
        public static string CurrentDomainName
        {
            get
            {
                if (string.IsNullOrEmpty(currentDomainName))
                {
                    // Throws when the computer is not joined to a domain.
                    using (var domain = System.DirectoryServices.ActiveDirectory.Domain.GetComputerDomain())
                    {
                        currentDomainName = domain.Name;
                    }
                }

                return currentDomainName;
            }
        }

        private static bool IsCurrentDomain(string domainName)
        {
            // Also matches a bare name against a current domain that ends in ".com", e.g. "corp"
            // against "corp.com".
            return string.Equals(CurrentDomainName, domainName, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(CurrentDomainName, domainName + ".com", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Lazily filled cache; once set it is never refreshed for the life of the process.
        /// </summary>
        public static string[] allDomains;

        /// <summary>
        /// Get all avaliable domains.
        /// </summary>
        public static string[] AllDomains
        {
            get
            {
                if (allDomains == null)
                {
                    allDomains = GetAllDomains().ToArray();
                }

                return allDomains;
            }
        }

        /// <summary>
        /// Collects the forest's domains plus both ends of every forest-level and domain-level
        /// trust, deduplicated.
        /// </summary>
        private static List<string> GetAllDomains()
        {
            List<string> result = new List<string>();

            var currentForest = Forest.GetCurrentForest();
            foreach (TrustRelationshipInformation trustRelationship in currentForest.GetAllTrustRelationships())
            {
                result.Add(trustRelationship.SourceName);
                result.Add(trustRelationship.TargetName);
            }

            foreach (Domain domain in currentForest.Domains)
            {
                try
                {
                    foreach (TrustRelationshipInformation trustRelationship in domain.GetAllTrustRelationships())
                    {
                        result.Add(trustRelationship.SourceName);
                        result.Add(trustRelationship.TargetName);
                    }
                }
                catch (Exception exp)
                {
                    // A domain whose trusts cannot be read is logged and still added by name.
                    Logger.LogInformationalException(exp);
                }

                result.Add(domain.Name);
            }

            // Distinct uses the default string comparer, so names differing only in case remain
            // separate.
            return result.Distinct().ToList();
        }

        /// <summary>
        /// Determine whether this custom attribute is LDAP group or not.
        /// </summary>
        /// <param name="objectClass">The LDAP custom attribute 'ObjectClass'.</param>
        /// <returns>A bool value. True means LDAP group, False means not an LDAP group.</returns>
        public static bool IsGroup(ResultPropertyValueCollection objectClass)
        {
            // objectClass is multi-valued; any value equal to "group" qualifies.
            foreach (object oc in objectClass)
            {
                if (string.Equals("group", oc.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determine whether this custom attribute is LDAP user or not.
        /// </summary>
        /// <param name="objectClass">The Ldap custom attribute 'ObjectClass'.</param>
        /// <returns>A bool value. True means LDAP user, False means not an LDAP user.</returns>
        public static bool IsUser(ResultPropertyValueCollection objectClass)
        {
            foreach (object oc in objectClass)
            {
                if (string.Equals("user", oc.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determine whether one user is in a specific LDAP group or not.
        /// </summary>
        /// <param name="distinguishedName">The distinguishedName of one user.</param>
        /// <param name="searchRoot">The default domain name, use the current domain name as default value. This parameter
        /// is optional.</param>
        /// <returns>A bool value. True stands for this user is in the speicifc group. False stands for this user is not
        /// in the specific gruop.</returns>
        public static bool IsLdapGroup(string distinguishedName, string searchRoot = null)
        {
            if (string.IsNullOrEmpty(searchRoot))
            {
                searchRoot = CurrentDomainName;
            }

            try
            {
                var resultEntry = GetOne(searchRoot, "(distinguishedName=" + EscapeFilterValue(distinguishedName) + ")", "objectClass");

                if (resultEntry != null)
                {
                    var objectClass = resultEntry.Properties["objectClass"];

                    return IsGroup(objectClass);
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Parse the account name into domain and userName.
        /// </summary>
        /// <param name="accountName">The account name that should be parsed.</param>
        /// <param name="domain">The reference string parameter that returned.</param>
        /// <param name="accName">The reference string parameter that returned.</param>
        /// <returns>A bool value. True represents acount name is valid. False represents acount name is valid.</returns>
        public static bool ParseWinAccount(string accountName, ref string domain, ref string accName)
        {
            // Expects "DOMAIN\name"; the domain part is everything before the first backslash.
            Match match = WinAccNameRege.Match(accountName);

            if (!match.Success)
            {
                return false;
            }

            // domain and accName are changed only on success.
            domain = match.Groups["Domain"].Value;
            accName = match.Groups["AccName"].Value;

            return true;
        }

        /// <summary>
        /// Helper function to get the user/group name from windows.
        /// </summary>
        /// <param name="accountName">User's account name.</param>
        /// <param name="isUser">This parameter is optional.</param>
        /// <returns>A string value that represents user's or group's name.</returns>
        public static string GetWinName(string accountName, bool? isUser = null)
        {
            // Returns null when the name is not in DOMAIN\name form or when no match is found or
            // the lookup throws.
            Match match = WinAccNameRege.Match(accountName);

            if (match.Success)
            {
                var domain = match.Groups["Domain"].Value;
                var accName = EscapeFilterValue(match.Groups["AccName"].Value);

                // In case they are found faster.
                var filter = !isUser.HasValue ? "(samAccountName=" + accName + ")" :
                               isUser.Value ? "(&(objectCategory=user)(samAccountName=" + accName + "))" : "(&(objectCategory=group)(samAccountName=" + accName + "))";

                try
                {
                    var searchResult = GetOne(domain, filter, "name");

                    // FindOne returns null when nothing matches, which throws here and falls to
                    // the catch.
                    return searchResult.Properties["name"][0].ToString();
                }
                catch
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Get user's friendly name in the LDAP server.
        /// </summary>
        /// <param name="distinguishedName">User's distinguished name.</param>
        /// <param name="searchRoot">The default domain name. This parameter is optional.</param>
        /// <returns>A string value represents this user's friendly name.</returns>
        public static string GetLdapName(string distinguishedName, string searchRoot = null)
        {
            if (string.IsNullOrEmpty(searchRoot))
            {
                searchRoot = CurrentDomainName;
            }

            try
            {
                var searchResult = GetOne(searchRoot, "(distinguishedName=" + EscapeFilterValue(distinguishedName) + ")", "name");
                return searchResult.Properties["name"][0].ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Prefix match, case-insensitive: "corp" resolves to the first known domain starting with
        /// "corp", such as "corp.example.com". Unmatched names are returned unchanged.
        /// </summary>
        public static string GetRealDomain(string domainName)
        {
            foreach (var d in AllDomains)
            {
                // Order of AllDomains decides which domain wins when several share the prefix.
                if (d.StartsWith(domainName, StringComparison.OrdinalIgnoreCase))
                {
                    return d;
                }
            }

            return domainName;
        }

        /// <summary>
        /// Core function for ldap searching.
        /// </summary>
        /// <param name="searchRoot">The domain/doman name.</param>
        /// <param name="searchAction">The delegate function for post-actions.</param>
        /// <param name="propertiesToLoad">The list of properties.</param>
        public static void Search(string searchRoot, Action<DirectorySearcher> searchAction, params string[] propertiesToLoad)
        {
            var searchBase = IsCurrentDomain(searchRoot) ? SearchBase : "LDAP://";
            using (var rootEntry = new DirectoryEntry(searchBase + GetRealDomain(searchRoot)))
            using (var searcher = new DirectorySearcher(rootEntry))
            {
                // Cleared first so only the caller's properties are returned.
                searcher.PropertiesToLoad.Clear();
                searcher.PropertiesToLoad.AddRange(propertiesToLoad);
                searchAction(searcher);
            }
        }

        /// <summary>
        /// Core functions for advanced ldap searching.
        /// </summary>
        /// <typeparam name="T">The return type of the search function.</typeparam>
        /// <param name="searchRoot">The domain/doamin name.</param>
        /// <param name="searchFunc">The action for post-actions.</param>
        /// <param name="propertiesToLoad"></param>
        /// <returns>A generic that represents the search result.</returns>
        public static T Search<T>(string searchRoot, Func<DirectorySearcher, T> searchFunc, params string[] propertiesToLoad)
        {
            var result = default(T);
            // The closure captures the function result because the core Search returns nothing.
            Action<DirectorySearcher> action = searcher => { result = searchFunc(searcher); };
            Search(searchRoot, action, propertiesToLoad);

            return result;
        }

        /// <summary>
        /// Core function for searching one user or group.
        /// </summary>
        /// <param name="searchRoot">The root domain.</param>
        /// <param name="filter">The search filter.</param>
        /// <param name="propertiesToLoad">The list of properties.</param>
        /// <returns>A SearchResult type represents the search result.</returns>
        public static SearchResult GetOne(string searchRoot, string filter, params string[] propertiesToLoad)
        {
            return Search(searchRoot, searcher => { searcher.Filter = filter; return searcher.FindOne(); }, propertiesToLoad);
        }

        public static IEnumerable<SearchResult> GetAll(string searchRoot, string filter, params string[] propertiesToLoad)
        {
            // Results are copied into a list before the search collection is disposed.
            return Search(searchRoot, searcher =>
            {
                searcher.Filter = filter;
                var results = new List<SearchResult>();
                using (var entries = searcher.FindAll())
                    foreach (SearchResult sr in entries)
                    {
                        results.Add(sr);
                    }

                return results;
            }, propertiesToLoad);
        }

        /// <summary>
        /// Escapes the special characters of a value placed in an LDAP search filter.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            var builder = new StringBuilder(value.Length);
            foreach (char ch in value)
            {
                switch (ch)
                {
                    case '\\':
                        builder.Append(@"\5c");
                        break;
                    case '*':
                        builder.Append(@"\2a");
                        break;
                    case '(':
                        builder.Append(@"\28");
                        break;
                    case ')':
                        builder.Append(@"\29");
                        break;
                    case '\0':
                        builder.Append(@"\00");
                        break;
                    default:
                        builder.Append(ch);
                        break;
                }
            }

            return builder.ToString();
        }

        private static readonly Regex WinAccNameRege = new Regex(@"^(?<Domain>[^\\]+)\\(?<AccName>.+)", RegexOptions.Compiled);
        private static readonly string SearchBase = "LDAP://";
    }
}
