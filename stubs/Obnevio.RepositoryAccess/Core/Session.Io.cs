// Stand-in for the repository client SDK: the session members the web app's import and export use.
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.RepositoryAccess
{
    public partial class Session
    {
        public bool HasAllFeatureRights(FeatureRights rights)
        {
            return (FeatureRights & rights) == rights;
        }

        IList<string> ISession.GetWatermarks()
        {
            return GetWatermarks().ToList();
        }
    }
}
