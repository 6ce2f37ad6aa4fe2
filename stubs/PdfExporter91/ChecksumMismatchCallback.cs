// Stand-in for the older document engine (PdfExporter91): the callback an export calls when a page part's checksum does not match.
using System;

namespace PdfExporter91
{
    public delegate void ChecksumMismatchCallback(IntPtr context, ChecksumItemType item, ref bool cancel);
}
