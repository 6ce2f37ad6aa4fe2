/*
 * A late-bound dispatch event interface for the exporter that reports exported pages and invalid
 * checksums by DispId.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
	[Guid("D587A575-3DCE-426F-8739-271B6C334372")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[ComImport]
	public interface _IDocumentExporterEvents
	{
		/// <summary>
		/// Both events here pass a Cancel flag by reference next to their other arguments.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		void PageExported([In] int PageNumber, [In] int TotalPages, [In] ref bool Cancel);

		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void InvalidChecksum([In] ref bool Cancel);
	}
}
