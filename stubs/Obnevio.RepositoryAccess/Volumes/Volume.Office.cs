// Stand-in for the repository client SDK: the list of volumes, with reader options (the store keeps no per-volume options to filter by).
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public static partial class Volume
    {
        public static IEnumerable<VolumeInfo> EnumAll(VolumeReaderOptions options, ISession session)
        {
            return EnumAll(session);
        }
    }
}
