/*
 * A COM watermark specification with two extern initializers, DispIds 10 and 11, that forward to
 * the native object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
	[Guid("EA0C82E3-D4CE-49C1-AD90-EF4C61AFC9F1")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	public class WatermarkSpecificationClass : IWatermarkSpecification, WatermarkSpecification
	{
		/// <summary>
		/// Tag must be a COM object reachable through IDispatch.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10)]
		public virtual extern void InitializeFromTag([In][MarshalAs(UnmanagedType.IDispatch)] object Tag);

		/// <summary>
		/// Text is marshaled as a BSTR and Database as an IDispatch pointer.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(11)]
		public virtual extern void InitializeFromGroupWatermark([In][MarshalAs(UnmanagedType.BStr)] string Text, [In][MarshalAs(UnmanagedType.IDispatch)] object Database);
	}
}
