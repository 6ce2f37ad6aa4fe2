// Stand-in for the audit service's note of whether a column has a filter in use.
using System;

namespace AuditRemoting
{
    [Serializable]
    public class RemotableCriterionSet
    {
        public readonly bool InUse;
        public readonly string FieldID;

        public RemotableCriterionSet(bool inUse, string fieldId)
        {
            InUse = inUse;
            FieldID = fieldId;
        }
    }
}
