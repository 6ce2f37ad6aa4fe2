// Stand-in for the repository's older COM API (LFSO91Lib): marking pages of a document for the next operation (export, copy, delete)
using System.Collections.Generic;
using System.Linq;

namespace LFSO91Lib
{
    public partial class LFDocumentPages
    {
        internal readonly HashSet<LFPage> Marked = new HashSet<LFPage>();

        /// <summary>The marked pages in page order, or every page when none is marked.</summary>
        internal IEnumerable<LFPage> MarkedOrAll
        {
            get { return Marked.Count == 0 ? Items.Cast<LFPage>() : Items.Cast<LFPage>().Where(Marked.Contains); }
        }
    }
}
