// Stand-in for the repository's older COM API (LFSO91Lib): the LFTagData object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFTagData : System.Collections.IEnumerable
    {
        /// <summary>The item at a one-based position.</summary>
        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public LFTag this[int index]
        {
            get { return (LFTag)Items[index - 1]; }
        }

        internal readonly System.Collections.Generic.List<object> Items = new System.Collections.Generic.List<object>();

        public System.Collections.IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        public string get_Notes(LFTag p0)
        {
            throw new System.NotSupportedException("LFTagData.get_Notes is not kept by the repository store stand-in.");
        }
        public int Count
        {
            get { return Items.Count; }
        }
        public void set_Notes(LFTag p0, string p1)
        {
            throw new System.NotSupportedException("LFTagData.set_Notes is not kept by the repository store stand-in.");
        }
        public void RemoveTag(LFTag p0)
        {
            throw new System.NotSupportedException("LFTagData.RemoveTag is not kept by the repository store stand-in.");
        }
        public void AddTag(LFTag p0, string p1)
        {
            throw new System.NotSupportedException("LFTagData.AddTag is not kept by the repository store stand-in.");
        }
        public void Update()
        {
            throw new System.NotSupportedException("LFTagData.Update is not kept by the repository store stand-in.");
        }
        public LFTag get_Item(int p0)
        {
            throw new System.NotSupportedException("LFTagData.get_Item is not kept by the repository store stand-in.");
        }
    }
}
