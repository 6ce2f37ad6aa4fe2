// Stand-in for the repository's older COM API (LFSO91Lib): the LFVersionGroup object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFVersionGroup
    {
        internal readonly System.Collections.Generic.List<object> Items = new System.Collections.Generic.List<object>();

        /// <summary>The item at a one-based position.</summary>
        public object this[int index]
        {
            get { return Items[index - 1]; }
        }

        public int Count
        {
            get { return Items.Count; }
        }
    }
}
