// Stand-in for the audit service's report request: the report site's columns, its SQL conditions with their "?" parameters, event types and sort order.
using System;
using System.Collections.Generic;

namespace AuditRemoting
{
    [Serializable]
    public class RemotableOverallReportParams
    {
        public readonly List<RemotableDataField> AvailableFields;
        /// <summary>SQL conditions built by the report site; each "?" takes the next parameter.</summary>
        public readonly List<string> Conditions;
        /// <summary>The parameters param1, param2, … in the order of the "?" markers.</summary>
        public readonly Dictionary<string, object> Parameters;
        public readonly RemotableWholeEventSelection EventSelection;
        public readonly RemotableWholeCriteria Criteria;
        public readonly List<RemotableDataField> SelectedFields;
        public readonly string PrimarySortColumn, PrimarySortDir, SecondarySortColumn, SecondarySortDir;
        public readonly string Repository;

        public RemotableOverallReportParams(List<RemotableDataField> availableFields, List<string> conditions, Dictionary<string, object> parameters,
            RemotableWholeEventSelection eventSelection, RemotableWholeCriteria criteria, List<RemotableDataField> selectedFields,
            string primarySortColumn, string primarySortDir, string secondarySortColumn, string secondarySortDir, string repository)
        {
            AvailableFields = availableFields;
            Conditions = conditions;
            Parameters = parameters;
            EventSelection = eventSelection;
            Criteria = criteria;
            SelectedFields = selectedFields;
            PrimarySortColumn = primarySortColumn;
            PrimarySortDir = primarySortDir;
            SecondarySortColumn = secondarySortColumn;
            SecondarySortDir = secondarySortDir;
            Repository = repository;
        }
    }
}
