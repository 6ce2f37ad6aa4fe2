/*
 * The dispatch event interface that the text extractor names as its event source; it reports pages
 * whose text has been extracted.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
	[Guid("9BC86A57-7603-43DE-A9F6-94FC7E1DFFA0")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[ComImport]
	public interface _ITextExtractorEvents
	{
		/// <summary>
		/// It carries the page number, the page total and a Cancel flag passed by reference.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		void PageTextExtracted([In] int PageNumber, [In] int TotalPages, [In] ref bool Cancel);
	}
}
