// Stand-in for the audit service's view of a report's filters.
using System;
using System.Collections.Generic;

namespace AuditRemoting
{
    [Serializable]
    public class RemotableWholeCriteria
    {
        public readonly List<RemotableCriterionSet> CriterionSets;

        public RemotableWholeCriteria(List<RemotableCriterionSet> criterionSets)
        {
            CriterionSets = criterionSets;
        }
    }
}
