// Stand-in for the repository server's field definitions: one template field.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    internal class FieldRecord
    {
        public int Id;
        public string Name;
        public FieldType Type;
        public int Length = 100;
        public FieldFormat Format;
        public string FormatPattern = "";
        public bool IsMultiValue;
        public bool IsRequired;
        public string DefaultValue = "";
        public List<string> ListItems = new List<string>();
        public string Description = "";
    }
}
