// Stand-in for the repository client SDK: looking up one field value, and the group rows of a field.
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.RepositoryAccess
{
    public partial class FieldValueCollection
    {
        public bool TryGetValue(string fieldName, out object value)
        {
            return m_values.TryGetValue(fieldName, out value);
        }

        /// <summary>The multi-value field group the field belongs to; the store keeps no groups, so 0 (none).</summary>
        public int GetFieldGroupId(string fieldName)
        {
            return 0;
        }

        /// <summary>The row numbers (1, 2, …) of a multi-value field's values; none for a single value.</summary>
        public List<int> GetFieldRowNumbers(string fieldName)
        {
            object[] values = this[fieldName] as object[];
            return values == null ? new List<int>() : Enumerable.Range(1, values.Length).ToList();
        }
    }
}
