/*
 * A dispatch event interface that reports each imported page with its number, the total and a
 * Cancel flag.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
	[Guid("FFCE2BB8-D860-45ED-8314-ECC8441D2500")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[ComImport]
	public interface _IDocumentImporterEvents
	{
		/// <summary>
		/// A sink must answer DispId 1 for this late-bound call.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		void PageImported([In] int PageNumber, [In] int TotalPages, [In] ref bool Cancel);
	}
}
