using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
    [ComImport]
    [Guid("AB050777-ACEF-5C5E-A2A9-F53535B714FC")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDocumentExporter
    {
        [DispId(1)]
        void AddSourcePages([In()] [MarshalAs(UnmanagedType.IDispatch)] object MarkedPages);

        [DispId(9)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Export();

        [DispId(10)]
        void ExportToFile([In()] [MarshalAs(UnmanagedType.BStr)] string FileName);

        [DispId(17)]
        void ClearCache();

        [SpecialName]
        [DispId(19)]
        int get_ImageHeight([In()] [MarshalAs(UnmanagedType.IDispatch)] object Page);

        [SpecialName]
        [DispId(25)]
        int get_ImageXResolution([In()] [MarshalAs(UnmanagedType.IDispatch)] object Page);

        [SpecialName]
        [DispId(26)]
        int get_ImageYResolution([In()] [MarshalAs(UnmanagedType.IDispatch)] object Page);

        [DispId(27)]
        void AddWatermark([In()] [MarshalAs(UnmanagedType.Interface)] WatermarkSpecification Watermark);

        [DispId(28)]
        void ClearWatermarks();
    }
}
