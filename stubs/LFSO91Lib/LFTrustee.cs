// Stand-in for the repository's older COM API (LFSO91Lib): the LFTrustee object (an account or group of the repository store, with its attributes) with the members that 015 calls
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace LFSO91Lib
{
    public partial class LFTrustee : ILFTrustee, ILFSecurableTrustee
    {
        Obnevio.RepositoryAccess.Session m_session;
        LFTrusteeAttributes m_attributes;

        public LFTrustee()
        {
        }

        /// <summary>The account or group of that SID in the store of a session; ObjectNotFoundException when there is none.</summary>
        internal static LFTrustee Of(Obnevio.RepositoryAccess.Session session, string sid)
        {
            AccountRecord account = session.Store.Read(data => data.Accounts.FirstOrDefault(a => a.Sid == sid));
            if (account == null)
                throw new Obnevio.RepositoryAccess.ObjectNotFoundException("Trustee " + sid + " not found.");
            return new LFTrustee
            {
                m_session = session,
                SID = account.Sid,
                Name = account.Name,
                IsUser = account.IsUser,
                TrusteeType = account.IsUser ? Trustee_Type.Trustee_Type_ObnevioUserAccount : Trustee_Type.LTT_GROUP,
            };
        }

        LFTrusteeAttributes Attributes
        {
            get
            {
                if (m_session == null)
                    throw new System.NotSupportedException("The trustee " + Name + " was not read from the repository.");
                return m_attributes ?? (m_attributes = new LFTrusteeAttributes(m_session, SID, ""));
            }
        }

        public string SID { get; set; }
        public string Name { get; set; }
        public bool IsUser { get; set; }
        public Trustee_Type TrusteeType { get; set; }
        /// <summary>Sets an attribute (null removes it) until Update writes it.</summary>
        public void set_Attribute(string p0, object p1)
        {
            Attributes.PutAttribute(p0, p1 == null ? null : p1.ToString());
        }
        public void Update()
        {
            Attributes.Update();
        }
        public bool get_HasAttribute(string p0)
        {
            return Attributes.HasAttribute(p0);
        }
        public string get_Attribute(string p0)
        {
            return Attributes.GetAttribute(p0);
        }
        /// <summary>The store has no retrieval-only accounts.</summary>
        public bool ReadOnlyAccess
        {
            get { return false; }
        }
        public bool get_Privilege(Privilege p0)
        {
            int privileges = m_session.Store.Read(data => data.Accounts.First(a => a.Sid == SID).Privileges);
            return (privileges & (int)p0) == (int)p0;
        }
        public int AttributeCount
        {
            get { return Attributes.AttributeCount; }
        }
        public string get_AttributeName(int p0)
        {
            return Attributes.get_AttributeName(p0);
        }
    }
}
