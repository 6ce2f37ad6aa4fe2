// Stand-in for the repository client SDK: reading and changing an entry's access control.
using System;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class EntryInfo
    {
        [NonSerialized]
        EntrySecurity m_security;
        bool m_securityChanged;

        /// <summary>The entry's access control (read once, with the right to read it); changes are written by SetAccessControl and Save.</summary>
        public EntrySecurity GetAccessControl()
        {
            if (m_security == null)
            {
                int id = Record.Id;
                m_security = m_session.Store.Read(data =>
                {
                    EntryRecord e = Entries.Get(data, id);
                    Entries.Demand(data, m_session, e, EntryRights.RAc);
                    return new EntrySecurity(data, m_session, e);
                });
            }
            return m_security;
        }

        /// <summary>Keeps the access control for Save, which needs the right to change the entry's security.</summary>
        public void SetAccessControl(EntrySecurity security)
        {
            m_security = security;
            m_securityChanged = true;
        }

        /// <summary>The rights the account (with its groups) has on the entry.</summary>
        public EntryRights GetEffectiveRights(AccountReference account)
        {
            return Entry.GetEffectiveRights(Record.Id, account.ToSecurityIdentifier(), m_session);
        }

        partial void SaveAccessControl(StoreData data, EntryRecord e)
        {
            if (!m_securityChanged)
                return;
            Entries.Demand(data, m_session, e, EntryRights.WAc);
            e.Acl = m_security.ToRecords();
            e.InheritAcl = !m_security.AreAccessRulesProtected;
            m_securityChanged = false;
        }
    }
}
