// Stand-in for the repository client SDK: a volume (where document contents are kept). The store has one, DEFAULT, without volume rights of its own or checksums.
namespace Obnevio.RepositoryAccess
{
    public class VolumeInfo
    {
        internal const string DefaultName = "DEFAULT";
        internal const int DefaultId = 1;
        readonly Session m_session;

        internal VolumeInfo(Session session)
        {
            m_session = session;
        }

        public int Id { get { return DefaultId; } }
        public string Name { get { return DefaultName; } }
        public bool IsDataChecksummed { get { return false; } }
        /// <summary>A logical volume (bit 1); the store's volume is one, and has no source volume.</summary>
        public int VolumeType { get { return 1; } }
        public int SourceVolumeId { get { return 0; } }

        /// <summary>The store keeps no volume rights: a connected session has all of them.</summary>
        public VolumeRights GetEffectiveRights()
        {
            return m_session.IsConnected ? VolumeRights.Read | VolumeRights.Write | VolumeRights.Add | VolumeRights.CreateElectronicDocuments | VolumeRights.EdrsContent : VolumeRights.None;
        }
    }
}
