/*
 * A COM-imported OCR engine class: its extern members forward to the native object, and it raises
 * page progress through the single event interface named in ComSourceInterfaces.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
	[Guid("33330216-30D6-45C6-A801-1CF234641220")]
	[ComSourceInterfaces("DocumentProcessor102._IOCREngineEvents\0\0")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	public partial class OCREngineClass : IOCREngine, OCREngine, _IOCREngineEvents_Event
	{
		/// <summary>
		/// DocumentPages is marshaled as an IDispatch pointer, so the argument must be a COM object
		/// that supports late binding.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		public virtual extern void OCRMarkedPages([In][MarshalAs(UnmanagedType.IDispatch)] object DocumentPages);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		[DispId(9)]
		public virtual extern object GetOCREngineIDs();
	}
}
