// Stand-in for the repository client SDK: static business process queries.
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class BusinessProcess
    {
        public static IEnumerable<BusinessProcessInfo> EnumAll(ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data => data.BusinessProcesses.Select(r => new BusinessProcessInfo(r)).ToList());
        }
    }
}
