// Stand-in for the document services SDK: progress of an import, raised after each page.
using System;

namespace Obnevio.DocumentServices
{
    public class PageImportedEventArgs : EventArgs
    {
        public PageImportedEventArgs(int pageNumber, int lastPage)
        {
            PageNumber = pageNumber;
            LastPage = lastPage;
        }

        /// <summary>Pages imported so far by this call, this one included.</summary>
        public int PageNumber { get; private set; }

        /// <summary>Pages this call imports in all.</summary>
        public int LastPage { get; private set; }
    }
}
