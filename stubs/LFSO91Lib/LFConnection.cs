// Stand-in for the repository's older COM API (LFSO91Lib): the LFConnection object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFConnection : ILFConnection
    {
        Obnevio.RepositoryAccess.Session m_session;
        LFDatabase m_database;

        public LFConnection()
        {
        }

        /// <summary>A connection on a logged-in session of the repository store (how the web app's connection manager hands its sessions to this API).</summary>
        public LFConnection(Obnevio.RepositoryAccess.Session session)
        {
            m_session = session;
        }

        internal Obnevio.RepositoryAccess.Session Session
        {
            get
            {
                if (m_session == null)
                    throw new Obnevio.RepositoryAccess.NotConnectedException("The connection is not connected to the repository.");
                return m_session;
            }
        }


        public int UserID
        {
            get { return Session.Store.Read(data => Session.GetAccount(data).Id); }
        }
        public bool get_HasPrivilege(Privilege p0)
        {
            return ((int)Session.Privileges & (int)p0) == (int)p0;
        }
        public string UserName
        {
            get { return Session.UserName; }
        }
        public ILFGroupWatermarks GetEffectiveWatermarks()
        {
            return new LFGroupWatermarks(Session.GetWatermarks());
        }
        public LFCollection GetAvailableAuditReasons(Audit_Event p0)
        {
            throw new System.NotSupportedException("LFConnection.GetAvailableAuditReasons is not kept by the repository store stand-in.");
        }
        public LFDatabase Database
        {
            get { return m_database ?? (m_database = new LFDatabase(this)); }
        }
        public bool get_HasFeatureRight(Feature_Right p0)
        {
            return ((int)Session.FeatureRights & (int)p0) == (int)p0;
        }
        /// <summary>The session's locale (its culture; the Gregorian calendar).</summary>
        public LFLocale Locale
        {
            get { return new LFLocale { Culture = Session.Locale, Name = Session.Locale.Name, CalendarType = "gregorian" }; }
        }
        /// <summary>The connection's user as a trustee of the repository.</summary>
        public LFTrustee Trustee
        {
            get { return LFTrustee.Of(Session, Session.UserSid.Value); }
        }
        /// <summary>Makes this connection a second handle on the other connection's session.</summary>
        public void Clone(LFConnection p0)
        {
            m_session = Obnevio.RepositoryAccess.Session.CreateFromSerializedLFConnectionString(p0.Session.SerializeToLFConnectionString());
            m_database = null;
        }
        public bool get_IsEventClassAudited(Audit_Event_Class p0)
        {
            throw new System.NotSupportedException("LFConnection.get_IsEventClassAudited is not kept by the repository store stand-in.");
        }
        public License_Type LicenseType { get; set; }
        public bool get_IsTerminatedEx(bool p0)
        {
            return m_session == null || !m_session.IsConnected;
        }
        public string GUID
        {
            get { return Session.Guid.ToString(); }
        }
        public void Terminate()
        {
            Session.Close();
        }
        public LFIndexedProperty<Privilege, bool> HasPrivilege
        {
            get { return new LFIndexedProperty<Privilege, bool>(get_HasPrivilege); }
        }
        public LFIndexedProperty<Feature_Right, bool> HasFeatureRight
        {
            get { return new LFIndexedProperty<Feature_Right, bool>(get_HasFeatureRight); }
        }
        public bool Secure { get; set; }
        /// <summary>A token another program signs in with as the connection's user: its user name and password, as the session's token gives them.</summary>
        public object GetDelegatedAccessToken(System.DateTime p0, int p1, int p2, bool p3)
        {
            Obnevio.RepositoryAccess.DelegatedAccessToken token = Session.GetDelegatedAccessToken(p0, p1, (Obnevio.RepositoryAccess.Privileges)p2, p3);
            return new[] { token.UserName, token.Password };
        }
        public string DatabaseName
        {
            get { return Database.Name; }
        }
        public string SID
        {
            get { return Session.UserSidString; }
        }
        public LFCollection GetAuthorizedTags()
        {
            throw new System.NotSupportedException("LFConnection.GetAuthorizedTags is not kept by the repository store stand-in.");
        }
    }
}
