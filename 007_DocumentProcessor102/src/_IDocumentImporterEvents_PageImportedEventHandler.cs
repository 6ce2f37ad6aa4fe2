/*
 * Delegate mirroring PageImported for .NET subscribers, hidden from COM.
 */
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
	[ComVisible(false)]
	public delegate void _IDocumentImporterEvents_PageImportedEventHandler([In] int PageNumber, [In] int TotalPages, [In] ref bool Cancel);
}
