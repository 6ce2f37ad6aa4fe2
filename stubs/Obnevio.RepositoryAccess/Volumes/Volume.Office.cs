// Stand-in for the repository client SDK: the list of volumes (the store's one volume).
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public static partial class Volume
    {
        public static IEnumerable<VolumeInfo> EnumAll(ISession session)
        {
            return new[] { new VolumeInfo(Store.Entries.Of(session)) };
        }

        public static IEnumerable<VolumeInfo> EnumAll(VolumeReaderOptions options, ISession session)
        {
            return EnumAll(session);
        }
    }
}
