/*
 * The dispatch event interface that the OCR engine class names as its event source; it reports
 * completed pages.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
	[Guid("B5F4FE3B-EFC3-4D70-9986-4930C49CCA1C")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[ComImport]
	public interface _IOCREngineEvents
	{
		/// <summary>
		/// Calls arrive late-bound through IDispatch using DispId 1.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void PageCompleted([In] int PageNumber, [In] int TotalPages, [In] ref bool Cancel);
	}
}
