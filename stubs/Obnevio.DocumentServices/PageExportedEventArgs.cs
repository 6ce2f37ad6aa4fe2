// Stand-in for the document services SDK: progress of an export, raised after each page.
using System;

namespace Obnevio.DocumentServices
{
    public class PageExportedEventArgs : EventArgs
    {
        public PageExportedEventArgs(int pageIndex, int pageCount)
        {
            PageIndex = pageIndex;
            PageCount = pageCount;
        }

        /// <summary>Pages exported so far, this one included.</summary>
        public int PageIndex { get; private set; }

        /// <summary>Pages the export writes in all.</summary>
        public int PageCount { get; private set; }

        /// <summary>Set by a handler to end the export; the exporter then throws OperationCanceledException.</summary>
        public bool StopProcessing { get; set; }
    }
}
