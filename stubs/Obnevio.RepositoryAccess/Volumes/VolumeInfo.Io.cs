// Stand-in for the repository client SDK: a volume and the session's rights on it.
namespace Obnevio.RepositoryAccess
{
    public partial class VolumeInfo
    {
        private readonly Session m_session;

        internal VolumeInfo(string name, Session session)
        {
            Name = name;
            m_session = session;
        }

        public string Name { get; private set; }

        /// <summary>
        /// The store keeps no access control on volumes: a signed-in session has every right on
        /// them, its entry rights decide.
        /// </summary>
        public VolumeRights GetEffectiveRights()
        {
            return m_session.IsConnected
                ? VolumeRights.Read | VolumeRights.Write | VolumeRights.Add | VolumeRights.CreateElectronicDocuments | VolumeRights.EdrsContent
                : VolumeRights.None;
        }
    }
}
