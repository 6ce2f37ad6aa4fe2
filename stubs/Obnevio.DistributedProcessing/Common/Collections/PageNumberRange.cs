// Stand-in for the distributed processing client SDK: a set of page numbers written as "1-3,5".
using System.Collections.Generic;

namespace Obnevio.DistributedProcessing.Common.Collections
{
    public class PageNumberRange
    {
        private readonly List<KeyValuePair<int, int>> m_ranges = new List<KeyValuePair<int, int>>();

        private PageNumberRange()
        {
        }

        /// <summary>
        /// Reads comma separated page numbers and ranges ("2-4"); with allowOpenEnded, "5-" runs to the
        /// last page (int.MaxValue). False for any other text or a page below 1.
        /// </summary>
        public static bool TryParse(string text, bool allowOpenEnded, out PageNumberRange range)
        {
            range = null;
            if (string.IsNullOrWhiteSpace(text))
                return false;
            var result = new PageNumberRange();
            foreach (string part in text.Split(','))
            {
                string[] ends = part.Split('-');
                int first, last;
                if (ends.Length > 2 || !int.TryParse(ends[0].Trim(), out first) || first < 1)
                    return false;
                if (ends.Length == 1)
                    last = first;
                else if (ends[1].Trim().Length == 0 && allowOpenEnded)
                    last = int.MaxValue;
                else if (!int.TryParse(ends[1].Trim(), out last) || last < first)
                    return false;
                result.m_ranges.Add(new KeyValuePair<int, int>(first, last));
            }
            range = result;
            return true;
        }
    }
}
