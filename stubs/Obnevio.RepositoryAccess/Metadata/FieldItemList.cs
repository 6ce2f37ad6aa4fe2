// Stand-in for the repository client SDK: the items of a list field.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public class FieldItemList : List<string>
    {
        public FieldItemList(IEnumerable<string> items) : base(items)
        {
        }
    }
}
