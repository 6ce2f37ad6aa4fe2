/*
 * A COM text extractor whose extern members forward to the native object. It pulls text from a
 * document or a file into a page and answers which file extensions it supports. Page progress is
 * raised through the single event interface named in ComSourceInterfaces.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("FE852C88-6CB0-4361-AE80-84AFF2F18BE8")]
	[ComSourceInterfaces("DocumentProcessor102._ITextExtractorEvents\0\0")]
	[ComImport]
	public partial class TextExtractorClass : ITextExtractor, TextExtractor, _ITextExtractorEvents_Event
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		public virtual extern void ExtractText([In][MarshalAs(UnmanagedType.IDispatch)] object Document, [In] int PageIndex, [In] Import_Page_Action PageAction);

		/// <summary>
		/// FileName is marshaled as a BSTR and Document as an IDispatch pointer, while PageIndex
		/// and PageAction pass by value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		public virtual extern void ExtractTextFromFile([In][MarshalAs(UnmanagedType.BStr)] string FileName, [In][MarshalAs(UnmanagedType.IDispatch)] object Document, [In] int PageIndex, [In] Import_Page_Action PageAction);

		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern Document_Type_Support CanExtractText([In][MarshalAs(UnmanagedType.BStr)] string Extension);
	}
}
