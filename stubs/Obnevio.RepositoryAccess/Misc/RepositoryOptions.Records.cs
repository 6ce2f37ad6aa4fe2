// Stand-in for the repository client SDK: records management options, and reading an option that may not be set.
namespace Obnevio.RepositoryAccess
{
    public partial class RepositoryOptions
    {
        public bool TryGetValue(string name, out string value)
        {
            value = this[name];
            return value != null;
        }

        /// <summary>Whether transfers and accessions go to the national archives (option "TransferOrAccessionToNARA", "T" or "true").</summary>
        public bool TransferOrAccessionToNARA
        {
            get
            {
                string value = this["TransferOrAccessionToNARA"];
                return value == "T" || string.Equals(value, "true", System.StringComparison.OrdinalIgnoreCase);
            }
            set { m_changes["TransferOrAccessionToNARA"] = value ? "T" : "F"; }
        }
    }
}
