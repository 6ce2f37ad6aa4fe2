/*
 * Delegate matching InvalidChecksum, hidden from COM by ComVisible(false).
 */
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
	[ComVisible(false)]
	public delegate void _IDocumentExporterEvents_InvalidChecksumEventHandler([In] ref bool Cancel);
}
