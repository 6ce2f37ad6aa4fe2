// Stand-in for the workflow client SDK: evaluates a security policy for an account and its groups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.Workflow.BusinessProcess.Security
{
    public class SecurityPolicyEvaluator
    {
        private readonly ISecurityGroupProvider m_groups;

        public SecurityPolicyEvaluator(ISecurityGroupProvider groups)
        {
            m_groups = groups;
        }

        /// <summary>
        /// Authorized when a rule grants the access to the account, one of its groups or Everyone
        /// (S-1-1-0); the entry rights of the matching rules are joined.
        /// </summary>
        public SecurityPolicyToken GetSecurityPolicyToken(SecurityPolicyDocument policy, string securityIdentifier, SecurityPolicyAccessType access)
        {
            var identities = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { securityIdentifier, "S-1-1-0" };
            identities.UnionWith(m_groups.GetAllGroupIdentifiers(securityIdentifier, false));
            var matching = policy.Rules.Where(r => (r.Access & access) == access && identities.Contains(r.Trustee)).ToList();
            return new SecurityPolicyToken
            {
                IsAuthorized = matching.Count > 0,
                EntryRightsString = string.Concat(matching.Select(r => r.EntryRights).Distinct())
            };
        }
    }
}
