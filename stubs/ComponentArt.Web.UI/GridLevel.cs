// Stand-in for the ComponentArt web controls: one level (table) of a grid.
using System.Collections.Generic;

namespace ComponentArt.Web.UI
{
    public partial class GridLevel
    {
        public GridLevel()
        {
            Columns = new GridColumnCollection();
        }

        public GridColumnCollection Columns { get; private set; }
    }
}
