// Stand-in for the repository's older COM API (LFSO91Lib): the LFCollection object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFCollection : ILFCollection
    {
        /// <summary>The item at a one-based position.</summary>
        public object this[int index]
        {
            get { return Items[index - 1]; }
        }

        internal readonly System.Collections.Generic.List<object> Items = new System.Collections.Generic.List<object>();

        public System.Collections.IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        public int Count
        {
            get { return Items.Count; }
        }
        public void Dispose()
        {
            throw new System.NotSupportedException("LFCollection.Dispose is not kept by the repository store stand-in.");
        }
    }
}
