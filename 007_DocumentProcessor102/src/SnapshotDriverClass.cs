/*
 * Wraps a COM snapshot driver whose extern members forward to the native object. They cover
 * attaching to a printer, listing profiles, preparing and completing batches, waiting for jobs,
 * fetching error details, and adding templates, field values and tags. With
 * ClassInterfaceType.None there is no class interface, so callers reach members through the
 * implemented interfaces.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
	[Guid("2CCC88DB-4D65-45CE-A20B-F3C69D39B7ED")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	public class SnapshotDriverClass : ISnapshotDriver, SnapshotDriver
	{
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void AttachToPrinter([In][MarshalAs(UnmanagedType.BStr)] string printerName);

		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		public virtual extern string GetPrinterName();

		/// <summary>
		/// Profile names arrive as a SAFEARRAY of BSTR, exposed as System.Array whose elements are
		/// strings.
		/// </summary>
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		public virtual extern Array GetLocalMachineProfiles();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		public virtual extern Array GetCurrentUserProfiles();

		/// <summary>
		/// The settings object crosses as a COM interface pointer rather than through IDispatch.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		public virtual extern void PrepareBatch([In][MarshalAs(UnmanagedType.Interface)] SnapshotDriverSettings newVal);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		public virtual extern void CompleteBatch();

		/// <summary>
		/// The timeout goes in by value, and the entry id and output directory come back through
		/// out parameters.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		public virtual extern void WaitForJob([In] int timeout, out int pEntryId, [MarshalAs(UnmanagedType.BStr)] out string pOutputDirectory);

		[DispId(8)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetErrorInfo([MarshalAs(UnmanagedType.BStr)] out string pErrorMsg, out int pErrorCode);

		[DispId(9)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetTemplate([In][MarshalAs(UnmanagedType.BStr)] string templatename);

		/// <summary>
		/// newVal is marshaled as a VARIANT, so it accepts any value COM can wrap in one.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10)]
		public virtual extern void AddFieldValue([In][MarshalAs(UnmanagedType.BStr)] string Field, [In][MarshalAs(UnmanagedType.Struct)] object newVal);

		[DispId(11)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void AddTag([In][MarshalAs(UnmanagedType.BStr)] string Field);
	}
}
