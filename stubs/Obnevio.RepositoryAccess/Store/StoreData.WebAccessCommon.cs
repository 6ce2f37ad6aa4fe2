// Stand-in for the repository server's database: the records the web app's library adds.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    internal partial class StoreData
    {
        public List<AuditReasonRecord> AuditReasons = new List<AuditReasonRecord>();
        public List<LinkTypeRecord> LinkTypes = new List<LinkTypeRecord>();
        public List<ClassificationLevelRecord> ClassificationLevels = new List<ClassificationLevelRecord>();
    }
}
