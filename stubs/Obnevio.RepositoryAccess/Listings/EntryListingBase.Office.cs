// Stand-in for the repository client SDK: a listed field value as text.
namespace Obnevio.RepositoryAccess
{
    public abstract partial class EntryListingBase
    {
        public string GetDatumAsString(int row, string fieldName)
        {
            object value = GetDatum(row, fieldName);
            return value == null ? "" : value.ToString();
        }
    }
}
