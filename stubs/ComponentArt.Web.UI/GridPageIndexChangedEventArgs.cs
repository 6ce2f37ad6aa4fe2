// Stand-in for the ComponentArt web controls: the page a grid callback asks for.
using System;

namespace ComponentArt.Web.UI
{
    public class GridPageIndexChangedEventArgs : EventArgs
    {
        public GridPageIndexChangedEventArgs(int newIndex)
        {
            NewIndex = newIndex;
        }

        public int NewIndex { get; private set; }
    }
}
