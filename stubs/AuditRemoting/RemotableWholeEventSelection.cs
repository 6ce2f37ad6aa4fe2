// Stand-in for the audit service's view of a report's event types and columns.
using System;
using System.Collections.Generic;

namespace AuditRemoting
{
    [Serializable]
    public class RemotableWholeEventSelection
    {
        /// <summary>The selected event types (the event_type values); none selects every type.</summary>
        public readonly List<int> EventTypes;
        public readonly List<RemotableDataField> Fields;

        public RemotableWholeEventSelection(List<int> eventTypes, List<RemotableDataField> fields)
        {
            EventTypes = eventTypes;
            Fields = fields;
        }
    }
}
