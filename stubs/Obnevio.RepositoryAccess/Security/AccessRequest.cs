// Stand-in for the repository client SDK: a requested access right, tested against an entry's or a volume's effective rights (it converts to either).
namespace Obnevio.RepositoryAccess
{
    public struct AccessRequest
    {
        readonly EntryRights m_entry;
        readonly VolumeRights m_volume;

        AccessRequest(EntryRights entry, VolumeRights volume)
        {
            m_entry = entry;
            m_volume = volume;
        }

        public static readonly AccessRequest Read = new AccessRequest(EntryRights.Rea, VolumeRights.Read);
        public static readonly AccessRequest Write = new AccessRequest(EntryRights.MCn, VolumeRights.Write);
        public static readonly AccessRequest Modify = Write;
        public static readonly AccessRequest ModifyContentAndMetadata = new AccessRequest(EntryRights.MCn | EntryRights.WMe, VolumeRights.Write);
        public static readonly AccessRequest CreateEntry = new AccessRequest(EntryRights.CrD, VolumeRights.Add);

        public static AccessRequest operator |(AccessRequest a, AccessRequest b)
        {
            return new AccessRequest(a.m_entry | b.m_entry, a.m_volume | b.m_volume);
        }

        public static implicit operator EntryRights(AccessRequest request)
        {
            return request.m_entry;
        }

        public static implicit operator VolumeRights(AccessRequest request)
        {
            return request.m_volume;
        }
    }
}
