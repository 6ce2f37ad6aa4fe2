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
            return ""; // the store keeps no comment with an assigned tag
        }
        public int Count
        {
            get { return Items.Count; }
        }
        public void set_Notes(LFTag p0, string p1)
        {
            // the store keeps no comment with an assigned tag
        }
        public void RemoveTag(LFTag p0)
        {
            Items.RemoveAll(t => ((LFTag)t).ID == p0.ID);
        }
        public void AddTag(LFTag p0, string p1)
        {
            if (!Items.Exists(t => ((LFTag)t).ID == p0.ID))
                Items.Add(p0);
        }
        public void Update()
        {
            SaveToEntry();
        }
        public LFTag get_Item(int p0)
        {
            throw new System.NotSupportedException("LFTagData.get_Item is not kept by the repository store stand-in.");
        }
    }
}
