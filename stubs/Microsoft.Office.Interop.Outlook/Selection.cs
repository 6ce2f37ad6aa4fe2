// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): the items selected in an explorer, indexed from 1.
namespace Microsoft.Office.Interop.Outlook
{
    using System.Collections;
    using System.Collections.Generic;

    public class Selection : IEnumerable
    {
        internal readonly List<object> Items = new List<object>();

        public int Count { get { return Items.Count; } }

        public object this[object Index]
        {
            get { return Items[(int)Index - 1]; }
        }

        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }
    }
}
