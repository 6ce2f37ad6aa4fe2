// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): the open explorers.
namespace Microsoft.Office.Interop.Outlook
{
    using System.Collections;
    using System.Collections.Generic;

    public class Explorers : IEnumerable
    {
        internal readonly List<Explorer> Items = new List<Explorer>();

        public int Count { get { return Items.Count; } }

        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }
    }
}
