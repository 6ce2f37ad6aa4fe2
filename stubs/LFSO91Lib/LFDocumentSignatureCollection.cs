// Stand-in for the repository's older COM API (LFSO91Lib): the LFDocumentSignatureCollection object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFDocumentSignatureCollection : System.Collections.IEnumerable
    {
        /// <summary>The item at a one-based position.</summary>
        public LFDocumentSignature this[int index]
        {
            get { return (LFDocumentSignature)Items[index - 1]; }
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
    }
}
