/*
 * Delegate mirroring PageExported's page counts and Cancel flag, hidden from COM.
 */
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
	[ComVisible(false)]
	public delegate void _IDocumentExporterEvents_PageExportedEventHandler([In] int PageNumber, [In] int TotalPages, [In] ref bool Cancel);
}
