// Stand-in for the repository client SDK: page and size counts of a document or one of its versions.
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class DocumentStatistics
    {
        internal DocumentStatistics(List<PageRecord> pages, EdocRecord edoc)
        {
            PageCount = pages.Count;
            ImagePageCount = pages.Count(p => p.HasImage);
            TextPageCount = pages.Count(p => p.HasText);
            ElecDocumentSize = edoc != null ? edoc.Size : 0;
            TotalSize = ElecDocumentSize + pages.Sum(p => p.ImageSize);
        }

        public int PageCount { get; private set; }

        public int ImagePageCount { get; private set; }

        public int TextPageCount { get; private set; }

        public long ElecDocumentSize { get; private set; }

        public long TotalSize { get; private set; }
    }
}
