// Stand-in for the repository client SDK: an object read from the repository that is written back with Save.
using System;

namespace Obnevio.RepositoryAccess
{
    [Serializable]
    public abstract class ObnevioObject
    {
        public abstract void Save();
    }
}
