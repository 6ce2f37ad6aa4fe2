using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
    [ComImport]
    [Guid("6B2A9553-0049-571F-808F-DE2C2B24DCE2")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITextExtractor
    {
        [DispId(1)]
        void ExtractText([In][MarshalAs(UnmanagedType.IDispatch)] object Document, [In] int PageIndex, [In] Import_Page_Action PageAction);

        [DispId(2)]
        void ExtractTextFromFile([In][MarshalAs(UnmanagedType.BStr)] string FileName, [In][MarshalAs(UnmanagedType.IDispatch)] object Document, [In] int PageIndex, [In] Import_Page_Action PageAction);

        [DispId(3)]
        Document_Type_Support CanExtractText([In][MarshalAs(UnmanagedType.BStr)] string Extension);
    }
}
