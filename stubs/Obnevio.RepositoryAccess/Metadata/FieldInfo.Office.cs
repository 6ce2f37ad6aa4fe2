// Stand-in for the repository client SDK: a field's rights, value constraint and list items as the Office add-in service reads them.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public partial class FieldInfo
    {
        /// <summary>The store keeps no value constraints.</summary>
        public string Constraint { get { return ""; } }
        public string ConstraintError { get { return ""; } }

        public FieldItemList GetItemList()
        {
            return new FieldItemList(ListItems ?? new List<string>());
        }
    }
}
