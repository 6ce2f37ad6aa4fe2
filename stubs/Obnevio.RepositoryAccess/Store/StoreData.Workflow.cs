// Stand-in for the repository server's database: the business process instances the workflow server keeps in the repository.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    internal partial class StoreData
    {
        public List<BusinessProcessInstanceRecord> BusinessProcessInstances = new List<BusinessProcessInstanceRecord>();
    }
}
