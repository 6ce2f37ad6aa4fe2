// Stand-in for the repository client SDK: a trustee's record as the administration pages read and change it (rights, audit masks, tags, watermarks, sign-in), saved to the store.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class TrusteeInfo
    {
        [Flags]
        public enum TrusteeFields
        {
            None = 0,
            SuccessAuditMask = 1,
            FailureAuditMask = 2,
            All = -1
        }

        private Session m_session;
        private List<string> m_watermarks = new List<string>();

        public TrusteeInfo()
        {
            LfdsName = "";
            LdapFriendlyName = "";
            LdapDistinguishedName = "";
            LfdsOrganization = "";
            Tags = new AssignedTagCollection();
            LinkedAccounts = new AccountReferenceCollection();
        }

        public FeatureRights FeatureRights { get; set; }
        public AuditClasses SuccessAuditMask { get; set; }
        public AuditClasses FailureAuditMask { get; set; }
        public bool AuditMaskAssigned { get; set; }
        public bool ReadOnlyAccess { get; set; }
        /// <summary>True when the repository keeps a record of this trustee.</summary>
        public bool IsSecured { get; private set; }
        public DateTime LastLogOn { get; private set; }
        public DateTime LastLogOut { get; private set; }
        public string LfdsOrganization { get; private set; }
        public NamedUserStatus NamedUserStatus { get; private set; }
        public AssignedTagCollection Tags { get; private set; }
        /// <summary>The repository groups a directory account is linked to.</summary>
        public AccountReferenceCollection LinkedAccounts { get; private set; }

        /// <summary>Fills the record from the store (the account's own rights, masks, tags and watermarks).</summary>
        internal TrusteeInfo Load(Session session)
        {
            m_session = session;
            if (Tags == null)
                Tags = new AssignedTagCollection();
            if (LfdsOrganization == null)
                LfdsOrganization = "";
            string sid = Sid.Value;
            session.Store.Read(data =>
            {
                AccountRecord a = data.Accounts.FirstOrDefault(x => x.Sid == sid);
                TrusteeExtraRecord extra;
                data.TrusteeExtras.TryGetValue(sid, out extra);
                IsSecured = a != null;
                if (a != null)
                {
                    FeatureRights = (FeatureRights)a.FeatureRights;
                    Privileges = (Privileges)a.Privileges;
                    SuccessAuditMask = (AuditClasses)a.SuccessAuditMask;
                    FailureAuditMask = (AuditClasses)a.FailureAuditMask;
                    m_watermarks = a.Watermarks.ToList();
                    foreach (int id in a.Tags)
                    {
                        TagRecord t = data.Tags.FirstOrDefault(x => x.Id == id);
                        if (t != null)
                            Tags.Add(new AssignedTag(t.Id, t.Name, t.IsSecure));
                    }
                }
                if (extra != null)
                {
                    ReadOnlyAccess = extra.ReadOnlyAccess;
                    AuditMaskAssigned = extra.AuditMaskAssigned;
                    LastLogOn = extra.LastLogOn;
                    LastLogOut = extra.LastLogOut;
                }
                LinkedAccounts = new AccountReferenceCollection();
                foreach (AccountRecord g in data.Accounts.Where(g => !g.IsUser && data.TrusteeExtras.ContainsKey(g.Sid) && data.TrusteeExtras[g.Sid].LinkedAccounts.Contains(sid)))
                    LinkedAccounts.Add(new AccountReference(new SecurityIdentifier(g.Sid), session));
                return 0;
            });
            return this;
        }

        public TrusteeAttributeCollection GetAttributes()
        {
            return Trustee.GetAttributes(new AccountReference(Sid, m_session), m_session);
        }

        public List<string> GetWatermarks()
        {
            return m_watermarks.ToList();
        }

        public void AddWatermark(string name)
        {
            if (!m_watermarks.Contains(name))
                m_watermarks.Add(name);
        }

        public void RemoveWatermark(string name)
        {
            m_watermarks.Remove(name);
        }

        public void AssignTag(TagInfo tag)
        {
            if (!Tags.Any(t => t.TagId == tag.Id))
                Tags.Add(new AssignedTag(tag.Id, tag.Name, tag.IsSecure));
        }

        public void UnassignTag(TagInfo tag)
        {
            Tags.RemoveAll(t => t.TagId == tag.Id);
        }

        public void UnassignTag(AssignedTag tag)
        {
            Tags.RemoveAll(t => t.TagId == tag.TagId);
        }

        public bool HasAnyFeatureRights(FeatureRights rights)
        {
            return (FeatureRights & rights) != 0;
        }

        /// <summary>Reads the fields again; an account without masks of its own has those of its groups.</summary>
        public void Refresh(TrusteeFields fields, bool unused)
        {
            Load(m_session);
            if (!AuditMaskAssigned)
            {
                EffectiveAccessTokenInfo token = Trustee.GetEffectiveAccessTokenInfo(Sid, m_session);
                SuccessAuditMask = token.SuccessAuditMasks;
                FailureAuditMask = token.FailureAuditMasks;
            }
        }

        /// <summary>Writes the record; a directory account the repository did not know gets a record of its own. Needs the trustee privilege.</summary>
        public void Save()
        {
            Trustee.Save(this, m_session);
        }

        internal void SaveTo(StoreData data)
        {
            string sid = Sid.Value;
            AccountRecord a = data.Accounts.FirstOrDefault(x => x.Sid == sid);
            if (a == null)
            {
                a = new AccountRecord { Id = data.NextAccountId++, Name = string.IsNullOrEmpty(LfdsName) ? sid : LfdsName, Sid = sid, IsUser = TrusteeType != TrusteeType.LocalGroup };
                data.Accounts.Add(a);
            }
            a.FeatureRights = (int)FeatureRights;
            a.Privileges = (int)Privileges;
            a.SuccessAuditMask = (int)SuccessAuditMask;
            a.FailureAuditMask = (int)FailureAuditMask;
            a.Watermarks = m_watermarks.ToList();
            a.Tags = Tags.Select(t => t.TagId).Distinct().ToList();
            TrusteeExtraRecord extra = data.ExtraOf(sid);
            extra.ReadOnlyAccess = ReadOnlyAccess;
            extra.AuditMaskAssigned = AuditMaskAssigned;
            IsSecured = true;
        }
    }
}
