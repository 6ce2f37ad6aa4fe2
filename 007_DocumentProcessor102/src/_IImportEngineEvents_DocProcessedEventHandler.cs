/*
 * Delegate mirroring DocProcessed's document counts and Cancel flag, not visible to COM.
 */
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
	[ComVisible(false)]
	public delegate void _IImportEngineEvents_DocProcessedEventHandler([In] int CurrentDoc, [In] int TotalDocs, [In] ref bool Cancel);
}
