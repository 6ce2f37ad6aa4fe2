// Stand-in for the repository client SDK: a copy of an entry's field values, and whether a field has one.
namespace Obnevio.RepositoryAccess
{
    public partial class FieldValueCollection
    {
        public FieldValueCollection(FieldValueCollection values)
        {
            foreach (var value in values)
                m_values[value.Key] = value.Value;
        }

        public bool ContainsField(string fieldName)
        {
            return m_values.ContainsKey(fieldName);
        }
    }
}
