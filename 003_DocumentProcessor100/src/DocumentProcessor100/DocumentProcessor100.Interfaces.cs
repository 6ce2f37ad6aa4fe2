using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor100
{
    [ComImport]
    [Guid("A75E3B5D-4F62-5B33-8425-8F38EFE4D278")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDocumentExporter
    {
        [DispId(1)]
        void AddSourcePages([In][MarshalAs(UnmanagedType.IDispatch)] object MarkedPages);

        [DispId(9)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Export();

        [DispId(10)]
        void ExportToFile([In][MarshalAs(UnmanagedType.BStr)] string FileName);

        [DispId(17)]
        void ClearCache();

        [DispId(19)]
        [SpecialName]
        int get_ImageHeight([In][MarshalAs(UnmanagedType.IDispatch)] object Page);

        [DispId(25)]
        [SpecialName]
        int get_ImageXResolution([In][MarshalAs(UnmanagedType.IDispatch)] object Page);

        [DispId(26)]
        [SpecialName]
        int get_ImageYResolution([In][MarshalAs(UnmanagedType.IDispatch)] object Page);

        [DispId(27)]
        void AddWatermark([In][MarshalAs(UnmanagedType.Interface)] WatermarkSpecification Watermark);

        [DispId(28)]
        void ClearWatermarks();
    }

    [ComImport]
    [Guid("A75E3B5D-4F62-5B33-8425-8F38EFE4D278")]
    [CoClass(typeof(DocumentExporterClass))]
    public interface DocumentExporter : IDocumentExporter, _IDocumentExporterEvents_Event
    {
    }

    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _IDocumentExporterEvents_Event
    {
        event _IDocumentExporterEvents_InvalidChecksumEventHandler InvalidChecksum;
        event _IDocumentExporterEvents_PageExportedEventHandler PageExported;
    }

    public partial class DocumentExporterClass
    {
        public virtual extern event _IDocumentExporterEvents_InvalidChecksumEventHandler InvalidChecksum;
        public virtual extern event _IDocumentExporterEvents_PageExportedEventHandler PageExported;
    }

    [ComImport]
    [Guid("4BCB7407-25A3-5FF7-8B07-08ED2C71A242")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IOCREngine
    {
        [DispId(3)]
        void OCRMarkedPages([In, MarshalAs(UnmanagedType.IDispatch)] object DocumentPages);

        [DispId(9)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetOCREngineIDs();
    }

    [ComImport]
    [Guid("4BCB7407-25A3-5FF7-8B07-08ED2C71A242")]
    [CoClass(typeof(OCREngineClass))]
    public interface OCREngine : IOCREngine, _IOCREngineEvents_Event
    {
    }

    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _IOCREngineEvents_Event
    {
        event _IOCREngineEvents_PageCompletedEventHandler PageCompleted;
    }

    public partial class OCREngineClass
    {
        public virtual extern event _IOCREngineEvents_PageCompletedEventHandler PageCompleted;
    }

    [ComImport]
    [Guid("E898ABE2-DD5E-5910-B817-512796B20C54")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISnapshotDriver
    {
        [DispId(1)]
        void AttachToPrinter([In, MarshalAs(UnmanagedType.BStr)] string printerName);

        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetPrinterName();

        [DispId(3)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)]
        System.Array GetLocalMachineProfiles();

        [DispId(4)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)]
        System.Array GetCurrentUserProfiles();

        [DispId(5)]
        void PrepareBatch([In, MarshalAs(UnmanagedType.Interface)] SnapshotDriverSettings newVal);

        [DispId(6)]
        void CompleteBatch();

        [DispId(7)]
        void WaitForJob([In] int timeout, out int pEntryId, [MarshalAs(UnmanagedType.BStr)] out string pOutputDirectory);

        [DispId(8)]
        void GetErrorInfo([MarshalAs(UnmanagedType.BStr)] out string pErrorMsg, out int pErrorCode);

        [DispId(9)]
        void SetTemplate([In, MarshalAs(UnmanagedType.BStr)] string templatename);

        [DispId(10)]
        void AddFieldValue([In, MarshalAs(UnmanagedType.BStr)] string Field, [In, MarshalAs(UnmanagedType.Struct)] object newVal);

        [DispId(11)]
        void AddTag([In, MarshalAs(UnmanagedType.BStr)] string Field);
    }

    [ComImport]
    [Guid("E898ABE2-DD5E-5910-B817-512796B20C54")]
    [CoClass(typeof(SnapshotDriverClass))]
    public interface SnapshotDriver : ISnapshotDriver
    {
    }

    [ComImport]
    [Guid("5AD73D09-7570-5478-8395-7EB5DB932D01")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITextExtractor
    {
        [DispId(1)]
        void ExtractText([In, MarshalAs(UnmanagedType.IDispatch)] object Document, [In] int PageIndex, [In] Import_Page_Action PageAction);

        [DispId(2)]
        void ExtractTextFromFile([In, MarshalAs(UnmanagedType.BStr)] string FileName, [In, MarshalAs(UnmanagedType.IDispatch)] object Document, [In] int PageIndex, [In] Import_Page_Action PageAction);

        [DispId(3)]
        Document_Type_Support CanExtractText([In, MarshalAs(UnmanagedType.BStr)] string Extension);
    }

    [ComImport]
    [Guid("5AD73D09-7570-5478-8395-7EB5DB932D01")]
    [CoClass(typeof(TextExtractorClass))]
    public interface TextExtractor : ITextExtractor, _ITextExtractorEvents_Event
    {
    }

    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _ITextExtractorEvents_Event
    {
        event _ITextExtractorEvents_PageTextExtractedEventHandler PageTextExtracted;
    }

    public partial class TextExtractorClass
    {
        public virtual extern event _ITextExtractorEvents_PageTextExtractedEventHandler PageTextExtracted;
    }

    [ComImport]
    [Guid("A127E3FC-2CC5-5430-967F-6D9E90AF74D3")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWatermarkSpecification
    {
        [DispId(10)]
        void InitializeFromTag([In, MarshalAs(UnmanagedType.IDispatch)] object Tag);

        [DispId(11)]
        void InitializeFromGroupWatermark([In, MarshalAs(UnmanagedType.BStr)] string Text, [In, MarshalAs(UnmanagedType.IDispatch)] object Database);
    }

    [ComImport]
    [Guid("A127E3FC-2CC5-5430-967F-6D9E90AF74D3")]
    [CoClass(typeof(WatermarkSpecificationClass))]
    public interface WatermarkSpecification : IWatermarkSpecification
    {
    }

    [ComImport]
    [Guid("2BE51C65-60A5-5DFB-AA4D-4F85A03E9CE8")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface SnapshotDriverSettings
    {
    }

    public enum Import_Page_Action
    {
        Import_Page_Replace = 0
    }

    public enum Document_Type_Support
    {
    }
}
