// Stand-in for the repository client SDK: setting the rows of a multi-value field's values (the store keeps values in row order, so the rows are their order).
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public partial class FieldValueCollection
    {
        public void SetFieldRowNumbers(string fieldName, List<int> rowNumbers)
        {
        }
    }
}
