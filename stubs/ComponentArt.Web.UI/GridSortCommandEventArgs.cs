// Stand-in for the ComponentArt web controls: the sort a grid callback asks for ("column ASC|DESC").
using System;

namespace ComponentArt.Web.UI
{
    public class GridSortCommandEventArgs : EventArgs
    {
        public GridSortCommandEventArgs(string sortExpression)
        {
            SortExpression = sortExpression;
        }

        public string SortExpression { get; private set; }
    }
}
