// Stand-in for the repository's older COM API (LFSO91Lib): the LFBusinessProcessDatabase object with the members that 015 calls
using System.Collections.Generic;
using System.Linq;

namespace LFSO91Lib
{
    public partial class LFBusinessProcessDatabase
    {
        private readonly Obnevio.RepositoryAccess.Session m_session;

        internal LFBusinessProcessDatabase(Obnevio.RepositoryAccess.Session session)
        {
            m_session = session;
        }

        /// <summary>The repository's business processes (those of the repository store).</summary>
        public IEnumerable<LFBusinessProcess> GetAllProcesses()
        {
            return Obnevio.RepositoryAccess.BusinessProcess.EnumAll(m_session).Select(p => new LFBusinessProcess
            {
                ID = p.Id,
                Name = p.Name,
                Flags = p.Flags,
                StartInstructions = p.StartInstructions,
                SecurityPolicy = p.SecurityPolicy,
            }).ToList();
        }

        public LFBusinessProcess LookupProcessByID(int p0)
        {
            LFBusinessProcess process = GetAllProcesses().FirstOrDefault(p => p.ID == p0);
            if (process == null)
                throw new System.Runtime.InteropServices.COMException("Business process " + p0 + " not found.");
            return process;
        }
    }
}
