// Stand-in for the repository client SDK: values appended after a field's values.
using System.Linq;

namespace Obnevio.RepositoryAccess
{
    public partial class FieldValueCollection
    {
        /// <summary>Adds the values after the field's values (a field with none gets just these).</summary>
        public void AppendValues(string fieldName, object[] values)
        {
            object existing = this[fieldName];
            object[] before = existing == null ? new object[0] : existing is object[] ? (object[])existing : new[] { existing };
            m_values[fieldName] = before.Concat(values).ToArray();
        }
    }
}
