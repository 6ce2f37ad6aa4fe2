// Stand-in for the repository server's COM client (LFSO100Lib): the collection object.
using System.Collections;
using System.Collections.Generic;

namespace LFSO100Lib
{
    public class LFCollection : ILFCollection
    {
        private readonly List<object> m_items;

        public LFCollection(List<object> items)
        {
            m_items = items;
        }

        public int Count
        {
            get { return m_items.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return m_items.GetEnumerator();
        }
    }
}
