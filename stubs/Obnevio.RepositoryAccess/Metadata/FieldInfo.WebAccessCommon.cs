// Stand-in for the repository client SDK: field properties the web app's library reads.
namespace Obnevio.RepositoryAccess
{
    public partial class FieldInfo
    {
        /// <summary>Every field's values are searchable in this repository (its search covers all field values).</summary>
        public bool IsIndexed { get { return true; } }

        /// <summary>The currency of a currency field's values; the store keeps none of its own, so it is empty (the session locale's).</summary>
        public string Currency { get { return ""; } }
    }
}
