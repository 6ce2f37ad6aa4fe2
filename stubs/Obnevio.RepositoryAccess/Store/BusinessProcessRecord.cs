// Stand-in for the repository server's database: a business process (workflow) that users can start on entries.
namespace Obnevio.RepositoryAccess.Store
{
    internal class BusinessProcessRecord
    {
        public int Id;
        public string Name;
        public int Flags;
        /// <summary>The starting instructions (XML).</summary>
        public string StartInstructions = "";
        /// <summary>Who may see and start it (XML security policy).</summary>
        public string SecurityPolicy = "";
    }
}
