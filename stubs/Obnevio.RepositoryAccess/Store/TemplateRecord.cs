// Stand-in for the repository server's templates: one template and its fields.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    internal class TemplateRecord
    {
        public int Id;
        public string Name;
        public string Description = "";
        public string Color = "";
        public List<int> FieldIds = new List<int>();
    }
}
