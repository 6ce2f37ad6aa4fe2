using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
    [ComImport]
    [Guid("F61FDDA0-056A-59E3-BF89-7F599129E202")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWatermarkSpecification
    {
        [DispId(10)]
        void InitializeFromTag([In][MarshalAs(UnmanagedType.IDispatch)] object Tag);

        [DispId(11)]
        void InitializeFromGroupWatermark([In][MarshalAs(UnmanagedType.BStr)] string Text, [In][MarshalAs(UnmanagedType.IDispatch)] object Database);
    }
}
