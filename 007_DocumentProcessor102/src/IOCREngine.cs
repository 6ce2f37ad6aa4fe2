using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
    [ComImport]
    [Guid("9AC859E2-19FA-5B6C-9A86-5568BAB4D893")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IOCREngine
    {
        [DispId(3)]
        void OCRMarkedPages([In][MarshalAs(UnmanagedType.IDispatch)] object DocumentPages);

        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(9)]
        object GetOCREngineIDs();
    }
}
