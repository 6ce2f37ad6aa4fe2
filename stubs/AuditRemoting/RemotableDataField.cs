// Stand-in for the audit service's report column as the report site sends it: the column and the audit tables that hold it.
using System;
using System.Collections.Generic;

namespace AuditRemoting
{
    [Serializable]
    public class RemotableDataField
    {
        public readonly string FieldID;
        public readonly List<string> Tables;

        public RemotableDataField(string fieldId, IEnumerable<string> tables)
        {
            FieldID = fieldId;
            Tables = new List<string>(tables);
        }
    }

    /// <summary>An Oracle NCLOB column.</summary>
    [Serializable]
    public class RemotableDataFieldNCLOB : RemotableDataField
    {
        public RemotableDataFieldNCLOB(string fieldId, IEnumerable<string> tables) : base(fieldId, tables) { }
    }

    /// <summary>An Oracle CLOB column.</summary>
    [Serializable]
    public class RemotableDataFieldCLOB : RemotableDataField
    {
        public RemotableDataFieldCLOB(string fieldId, IEnumerable<string> tables) : base(fieldId, tables) { }
    }

    /// <summary>An Oracle BLOB column.</summary>
    [Serializable]
    public class RemotableDataFieldBLOB : RemotableDataField
    {
        public RemotableDataFieldBLOB(string fieldId, IEnumerable<string> tables) : base(fieldId, tables) { }
    }
}
