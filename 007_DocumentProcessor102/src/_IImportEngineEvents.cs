/*
 * A dispatch event interface that reports progress for each processed document rather than for
 * each page.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
	[Guid("A00DD04A-06FB-430E-97D1-E0EB840CC2A4")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[ComImport]
	public interface _IImportEngineEvents
	{
		/// <summary>
		/// CurrentDoc and TotalDocs give the position in the run, and Cancel is passed by
		/// reference.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void DocProcessed([In] int CurrentDoc, [In] int TotalDocs, [In] ref bool Cancel);
	}
}
