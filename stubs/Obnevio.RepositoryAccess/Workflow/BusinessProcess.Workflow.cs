// Stand-in for the repository client SDK: one business process by id.
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class BusinessProcess
    {
        public static BusinessProcessInfo GetInfo(int processId, ISession session)
        {
            Session s = Entries.Of(session);
            BusinessProcessInfo info = s.Store.Read(data =>
            {
                BusinessProcessRecord r = data.BusinessProcesses.FirstOrDefault(p => p.Id == processId);
                if (r == null)
                    return null;
                var finished = data.BusinessProcessInstances.Where(i => i.BusinessProcessId == processId && i.EndTimeUtc != default(System.DateTime)).ToList();
                return new BusinessProcessInfo(r) { AverageDuration = finished.Count == 0 ? 0 : finished.Average(i => (i.EndTimeUtc - i.StartTimeUtc).TotalSeconds) };
            });
            if (info == null)
                throw new ObjectNotFoundException("Business process " + processId + " not found.");
            return info;
        }
    }
}
