// Stand-in for the repository client SDK: a set of page numbers.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.RepositoryAccess
{
    public partial class PageSet : IEnumerable<int>
    {
        readonly SortedSet<int> m_pages = new SortedSet<int>();

        public PageSet()
        {
        }

        public PageSet(IEnumerable<int> pages)
        {
            foreach (int p in pages)
                m_pages.Add(p);
        }

        public PageSet(PageRange range)
        {
            AddRange(range);
        }

        /// <summary>Parses page numbers and ranges such as "1,3-5".</summary>
        public PageSet(string pages)
        {
            foreach (string part in (pages ?? "").Split(new[] { ',', ';' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                string[] ends = part.Split('-');
                if (ends.Length == 2)
                    AddRange(new PageRange(int.Parse(ends[0].Trim()), int.Parse(ends[1].Trim())));
                else
                    m_pages.Add(int.Parse(part.Trim()));
            }
        }

        public void AddRange(PageRange range)
        {
            for (int p = range.First; p <= range.Last; p++)
                m_pages.Add(p);
        }

        public bool Contains(int page)
        {
            return m_pages.Contains(page);
        }

        public int Count { get { return m_pages.Count; } }

        public IEnumerator<int> GetEnumerator()
        {
            return m_pages.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            return string.Join(",", m_pages.Select(p => p.ToString()));
        }
    }
}
