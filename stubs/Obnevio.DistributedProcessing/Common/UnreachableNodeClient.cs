// Stand-in for the distributed processing client SDK: no processing node is here, so every request to the node fails.
using System;

namespace Obnevio.DistributedProcessing.Common
{
    internal class UnreachableNodeClient : IDpsClient
    {
        private readonly BasicNodeAddress m_address;

        internal UnreachableNodeClient(BasicNodeAddress address)
        {
            m_address = address;
        }

        private Exception Unreachable()
        {
            return new InvalidOperationException("No distributed processing node answers at " + m_address + ".");
        }

        public JobId RunJobAsync(JobArgs args) { throw Unreachable(); }
        public JobData GetData(JobId jobId) { throw Unreachable(); }
        public DpsClientNodeInfo GetNodeInfo() { throw Unreachable(); }
        public ModuleAvailability CheckWhetherModuleIsAvailable(string moduleType) { throw Unreachable(); }

        public void Close()
        {
        }
    }
}
