// Stand-in for the repository client SDK: a business process of the repository.
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class BusinessProcessInfo
    {
        internal BusinessProcessInfo(BusinessProcessRecord r)
        {
            Id = r.Id;
            Name = r.Name;
            Flags = r.Flags;
            StartInstructions = r.StartInstructions;
            SecurityPolicy = r.SecurityPolicy;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public int Flags { get; private set; }
        public string StartInstructions { get; private set; }
        public string SecurityPolicy { get; private set; }
    }
}
