// Stand-in for the workflow client SDK: the field and tag conditions of a process's starting rules.
using System.Collections.Generic;

namespace Obnevio.Workflow.BusinessProcess
{
    public class MetadataFilterSet
    {
        internal readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();
        internal readonly List<string> Tags = new List<string>();

        /// <summary>The message shown when an entry does not meet the conditions.</summary>
        public string FailReason { get; set; }
    }
}
