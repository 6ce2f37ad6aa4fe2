// Stand-in for the repository client SDK: an entry's access control, its own rules and those inherited from its folders.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.AccessControl;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class EntrySecurity
    {
        readonly List<EntryAccessRule> m_own = new List<EntryAccessRule>();
        readonly List<EntryAccessRule> m_inherited = new List<EntryAccessRule>();

        /// <summary>True when the entry does not inherit the rules of its folders.</summary>
        public bool AreAccessRulesProtected { get; private set; }

        /// <summary>Reads the entry's own rules, and the rules of its folders that reach it.</summary>
        internal EntrySecurity(StoreData data, Session session, EntryRecord entry)
        {
            AreAccessRulesProtected = !entry.InheritAcl;
            foreach (AceRecord ace in entry.Acl)
                AddRecord(m_own, ace, session, null);
            EntryRecord e = entry;
            int levelsUp = 0;
            while (e.InheritAcl && e.ParentId != 0 && e.ParentId != e.Id && data.Entries.TryGetValue(e.ParentId, out e))
            {
                levelsUp++;
                string path = Entries.PathOf(data, e);
                foreach (AceRecord ace in e.Acl.Where(a => EntryAccessRule.Applies(a.EffectiveScope, levelsUp, entry.Type)))
                    AddRecord(m_inherited, ace, session, path);
            }
        }

        static void AddRecord(List<EntryAccessRule> rules, AceRecord ace, Session session, string inheritedFrom)
        {
            var account = new AccountReference(new System.Security.Principal.SecurityIdentifier(ace.Sid), session);
            if ((ace.Allow & (int)EntryRights.AllAccessRights) != 0)
                rules.Add(new EntryAccessRule(account, (EntryRights)ace.Allow, ace.EffectiveScope, true, inheritedFrom));
            if ((ace.Deny & (int)EntryRights.AllAccessRights) != 0)
                rules.Add(new EntryAccessRule(account, (EntryRights)ace.Deny, ace.EffectiveScope, false, inheritedFrom));
        }

        /// <summary>The entry's own rules as store records, one per account and scope.</summary>
        internal List<AceRecord> ToRecords()
        {
            return m_own.GroupBy(r => new { Sid = r.IdentityReference.Value, r.EntryAccessScope })
                .Select(g => new AceRecord
                {
                    Sid = g.Key.Sid,
                    Scope = g.Key.EntryAccessScope,
                    Allow = g.Where(r => r.AccessControlType == LfPortable.Security.AccessControl.AccessControlType.Allow).Aggregate(0, (m, r) => m | (int)r.EntryRights),
                    Deny = g.Where(r => r.AccessControlType == LfPortable.Security.AccessControl.AccessControlType.Deny).Aggregate(0, (m, r) => m | (int)r.EntryRights),
                }).ToList();
        }

        public ReadOnlyCollection<EntryAccessRule> GetAccessRules(bool includeExplicit, bool includeInherited)
        {
            var rules = new List<EntryAccessRule>();
            if (includeExplicit)
                rules.AddRange(m_own);
            if (includeInherited && !AreAccessRulesProtected)
                rules.AddRange(m_inherited);
            return rules.AsReadOnly();
        }

        public EntryAccessRule AccessRuleFactory(AccountReference account, int accessMask, bool isInherited, InheritanceFlags inheritanceFlags, PropagationFlags propagationFlags, AccessControlType type)
        {
            return new EntryAccessRule(account, (EntryRights)accessMask, EntryAccessRule.ScopeOf(inheritanceFlags, propagationFlags), type == AccessControlType.Allow, null);
        }

        EntryAccessRule FindOwn(EntryAccessRule rule)
        {
            return m_own.FirstOrDefault(r => r.IdentityReference == rule.IdentityReference && r.EntryAccessScope == rule.EntryAccessScope && r.AccessControlType == rule.AccessControlType);
        }

        /// <summary>Adds the rule's rights to the account's rule of that kind and scope.</summary>
        public void AddAccessRule(EntryAccessRule rule)
        {
            EntryAccessRule existing = FindOwn(rule);
            if (existing != null)
                m_own[m_own.IndexOf(existing)] = new EntryAccessRule(rule.AccountReference, existing.EntryRights | rule.EntryRights, rule.EntryAccessScope, rule.AccessControlType == LfPortable.Security.AccessControl.AccessControlType.Allow, null);
            else
                m_own.Add(rule);
        }

        /// <summary>Replaces the account's rule of that kind and scope.</summary>
        public void SetAccessRule(EntryAccessRule rule)
        {
            EntryAccessRule existing = FindOwn(rule);
            if (existing != null)
                m_own.Remove(existing);
            m_own.Add(rule);
        }

        /// <summary>Takes the rule's rights out of the account's rule of that kind and scope; false when there is none.</summary>
        public bool RemoveAccessRule(EntryAccessRule rule)
        {
            EntryAccessRule existing = FindOwn(rule);
            if (existing == null)
                return false;
            int index = m_own.IndexOf(existing);
            EntryRights left = existing.EntryRights & ~rule.EntryRights;
            if (left == EntryRights.None)
                m_own.RemoveAt(index);
            else
                m_own[index] = new EntryAccessRule(existing.AccountReference, left, existing.EntryAccessScope, existing.AccessControlType == LfPortable.Security.AccessControl.AccessControlType.Allow, null);
            return true;
        }

        /// <summary>Stops (or restores) inheriting the folders' rules; preserveInheritance keeps them as the entry's own.</summary>
        public void SetAccessRuleProtection(bool isProtected, bool preserveInheritance)
        {
            if (isProtected && !AreAccessRulesProtected && preserveInheritance)
                foreach (EntryAccessRule r in m_inherited)
                    AddAccessRule(new EntryAccessRule(r.AccountReference, r.EntryRights, r.EntryAccessScope, r.AccessControlType == LfPortable.Security.AccessControl.AccessControlType.Allow, null));
            AreAccessRulesProtected = isProtected;
        }
    }
}
