// Stand-in for the repository client SDK: trustee records of the administration pages (linked groups, directory accounts the repository knows, web sign-in lists, saving and removing a trustee's record).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using LfPortable.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Trustee
    {
        /// <summary>The repository groups an account is a member of or linked to.</summary>
        public static LinkedAccounts GetLinkedAccounts(SecurityIdentifier sid, ISession session)
        {
            Session s = Entries.Of(session);
            List<string> groups = s.Store.Read(data => data.Accounts
                .Where(g => !g.IsUser && (g.Members.Contains(sid.Value) || (data.TrusteeExtras.ContainsKey(g.Sid) && data.TrusteeExtras[g.Sid].LinkedAccounts.Contains(sid.Value))))
                .Select(g => g.Sid).ToList());
            var result = new LinkedAccounts();
            result.AddRange(groups.Select(g => new AccountReference(new SecurityIdentifier(g), s)));
            return result;
        }

        public static LinkedAccounts GetLinkedAccounts(LFSecurityIdentifier sid, ISession session)
        {
            return GetLinkedAccounts(sid.ConvertToIdentityReference(), session);
        }

        public static LinkedAccounts GetLinkedAccounts(AccountReference account, ISession session)
        {
            return GetLinkedAccounts(account.ToSecurityIdentifier(), session);
        }

        public static IEnumerable<AccountReference> EnumInheritedGroups(SecurityIdentifier sid, ISession session)
        {
            return EnumInheritedGroups(new LFSecurityIdentifier(sid.Value), session);
        }

        /// <summary>Saves a trustee's record under the account given.</summary>
        public static void SetInfo(AccountReference account, TrusteeInfo info, ISession session)
        {
            Save(WithSid(info, account.ToSecurityIdentifier(), account.AccountName), session);
        }

        public static void SetInfo(string accountName, TrusteeInfo info, ISession session)
        {
            SetInfo(new AccountReference(accountName, session), info, session);
        }

        internal static void Save(TrusteeInfo info, ISession session)
        {
            Session s = Entries.Of(session);
            s.Store.Write(data =>
            {
                if ((Security.PrivilegesOf(data, s.GetSids(data)) & (int)Privileges.TrusteeAdmin) == 0)
                    throw new AccessDeniedException("Changing trustees needs the trustee privilege.");
                info.SaveTo(data);
            });
        }

        private static TrusteeInfo WithSid(TrusteeInfo info, SecurityIdentifier sid, string name)
        {
            if (info.Sid == null)
            {
                var copy = new TrusteeInfo(name, sid, AccountReference.IsLdapAccountSid(sid) ? TrusteeType.LdapAccount : AccountReference.IsLFDSAccountSid(sid) ? TrusteeType.LFDSAccount : TrusteeType.WindowsAccount, true)
                {
                    FeatureRights = info.FeatureRights,
                    Privileges = info.Privileges,
                    SuccessAuditMask = info.SuccessAuditMask,
                    FailureAuditMask = info.FailureAuditMask,
                    AuditMaskAssigned = info.AuditMaskAssigned,
                    ReadOnlyAccess = info.ReadOnlyAccess,
                };
                copy.Tags.AddRange(info.Tags);
                foreach (string w in info.GetWatermarks())
                    copy.AddWatermark(w);
                return copy;
            }
            return info;
        }

        /// <summary>Removes the repository's record of a directory account (its rights, tags, group links and sign-in setting).</summary>
        public static void DeleteSecurity(SecurityIdentifier sid, ISession session)
        {
            Session s = Entries.Of(session);
            s.Store.Write(data =>
            {
                if ((Security.PrivilegesOf(data, s.GetSids(data)) & (int)Privileges.TrusteeAdmin) == 0)
                    throw new AccessDeniedException("Changing trustees needs the trustee privilege.");
                data.Accounts.RemoveAll(a => a.Sid == sid.Value && !a.Sid.StartsWith(RepositoryStore.LocalSidPrefix));
                data.TrusteeExtras.Remove(sid.Value);
                foreach (TrusteeExtraRecord x in data.TrusteeExtras.Values)
                    x.LinkedAccounts.Remove(sid.Value);
            });
        }

        public static void DeleteSecurity(LFSecurityIdentifier sid, ISession session)
        {
            DeleteSecurity(sid.ConvertToIdentityReference(), session);
        }

        public static WindowsAccountReader EnumGrantedWindowsAccounts(ISession session, int start, int count)
        {
            return new WindowsAccountReader(Known(session, AccountReference.IsWindowsAccountSid, 1, start, count));
        }

        public static WindowsAccountReader EnumDeniedWindowsAccounts(ISession session, int start, int count)
        {
            return new WindowsAccountReader(Known(session, AccountReference.IsWindowsAccountSid, 2, start, count));
        }

        public static LdapAccountReferenceReader EnumGrantedLdapAccounts(ISession session, int start, int count)
        {
            return new LdapAccountReferenceReader(Known(session, AccountReference.IsLdapAccountSid, 1, start, count));
        }

        public static LdapAccountReferenceReader EnumDeniedLdapAccounts(ISession session, int start, int count)
        {
            return new LdapAccountReferenceReader(Known(session, AccountReference.IsLdapAccountSid, 2, start, count));
        }

        public static LdapAccountReferenceReader EnumSecuredLdapAccounts(ISession session, int start, int count)
        {
            return new LdapAccountReferenceReader(Known(session, AccountReference.IsLdapAccountSid, -1, start, count));
        }

        public static LfdsAccountReferenceReader EnumGrantedLfdsAccounts(ISession session, int start, int count)
        {
            return new LfdsAccountReferenceReader(Known(session, AccountReference.IsLFDSAccountSid, 1, start, count));
        }

        public static LfdsAccountReferenceReader EnumDeniedLfdsAccounts(ISession session, int start, int count)
        {
            return new LfdsAccountReferenceReader(Known(session, AccountReference.IsLFDSAccountSid, 2, start, count));
        }

        public static LfdsAccountReferenceReader EnumSecuredLfdsAccounts(ISession session, int start, int count)
        {
            return new LfdsAccountReferenceReader(Known(session, AccountReference.IsLFDSAccountSid, -1, start, count));
        }

        /// <summary>Directory accounts the repository keeps a record of (logOn -1), or those granted (1) or denied (2) web sign-in.</summary>
        private static List<TrusteeInfo> Known(ISession session, Func<SecurityIdentifier, bool> kind, int logOn, int start, int count)
        {
            Session s = Entries.Of(session);
            List<string> sids = s.Store.Read(data =>
            {
                IEnumerable<string> all = data.Accounts.Select(a => a.Sid).Union(data.TrusteeExtras.Keys);
                return all.Where(x => kind(new SecurityIdentifier(x)))
                    .Where(x => logOn < 0 ? data.Accounts.Any(a => a.Sid == x) : data.TrusteeExtras.ContainsKey(x) && data.TrusteeExtras[x].LogOnAccess == logOn)
                    .ToList();
            });
            return sids.Skip(start).Take(count < 0 ? int.MaxValue : count).Select(x => GetInfo(new SecurityIdentifier(x), session)).ToList();
        }
    }
}
