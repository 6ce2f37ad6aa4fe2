/*
 * Delegate mirroring PageTextExtracted's arguments for .NET subscribers, not visible to COM.
 */
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
	[ComVisible(false)]
	public delegate void _ITextExtractorEvents_PageTextExtractedEventHandler([In] int PageNumber, [In] int TotalPages, [In] ref bool Cancel);
}
