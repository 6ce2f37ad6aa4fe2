/*
 * Declares .NET interop types for a COM document-processing server: creatable classes whose extern
 * methods forward each call to the COM object, the dispatch event interfaces it raises, delegates
 * that match those events, and enums that cross the boundary as integers. Creating one of the
 * ComImport classes with new makes the runtime activate the COM class whose CLSID is its Guid
 * attribute, and each call then goes through the interface it implements. Strings cross as BSTRs,
 * and object parameters cross as IDispatch pointers or VARIANTs. Progress events come back through
 * the IDispatch event interfaces with a ref bool that the handler can write back to.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor100
{
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid(@"68D4901E-73C3-4BB0-86CA-7789E4A3E127")]
    [ComSourceInterfaces("DocumentProcessor100._IOCREngineEvents\0\0")]
    public partial class OCREngineClass : IOCREngine, OCREngine, _IOCREngineEvents_Event
    {
        /// <summary>
        /// The pages travel as an IDispatch pointer, so any COM automation object can be passed.
        /// The event interface named in ComSourceInterfaces declares a PageCompleted callback that
        /// carries page counts.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void OCRMarkedPages([In, MarshalAs(UnmanagedType.IDispatch)] object DocumentPages);
        
        /// <summary>
        /// The result is a VARIANT marshalled to object, so its .NET type depends on what the
        /// server stores in it, and callers must check it before casting.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetOCREngineIDs();
    }

    /// <summary>
    /// Only the numeric value reaches the server, so keep 1, 2 and 3 unchanged. No member is 0,
    /// which means default(OCR_Optimization_Mode) is not a named value.
    /// </summary>
    public enum OCR_Optimization_Mode
    {
        OCR_OPTIMIZATION_SPEED = 1,
        OCR_OPTIMIZATION_BALANCED = 2,
        OCR_OPTIMIZATION_ACCURACY = 3
    }

    /// <summary>
    /// As with the other enums, the integers are what cross the boundary, and 0, the default, names
    /// no member.
    /// </summary>
    public enum Profile_Registry
    {
        SNAPSHOT_CURRENT_USER = 1,
        SNAPSHOT_LOCAL_MACHINE = 2
    }

    /// <summary>
    /// No ComSourceInterfaces attribute is present, so this class raises no events. Job results
    /// come back through the out parameters of WaitForJob and GetErrorInfo.
    /// </summary>
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid(@"0C507DB3-0501-482E-AAD5-2920B10E681E")]
    public class SnapshotDriverClass : ISnapshotDriver, SnapshotDriver
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void AttachToPrinter([In, MarshalAs(UnmanagedType.BStr)] string printerName);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetPrinterName();
        
        /// <summary>
        /// A SafeArray of BSTRs arrives as System.Array rather than string[], so callers cast it or
        /// enumerate its elements as objects.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)]
        public virtual extern System.Array GetLocalMachineProfiles();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)]
        public virtual extern System.Array GetCurrentUserProfiles();
        
        /// <summary>
        /// The settings cross as a COM interface pointer, so the argument must be an object that
        /// implements SnapshotDriverSettings.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void PrepareBatch([In, MarshalAs(UnmanagedType.Interface)] SnapshotDriverSettings newVal);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void CompleteBatch();
        
        /// <summary>
        /// Both results arrive through out parameters, and the BSTR directory is converted to a
        /// .NET string. The timeout is passed as a plain int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void WaitForJob([In] int timeout, out int pEntryId, [MarshalAs(UnmanagedType.BStr)] out string pOutputDirectory);
        
        /// <summary>
        /// An error is reported here through out values. A COM call that returns a failing HRESULT
        /// surfaces in .NET as an exception instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void GetErrorInfo([MarshalAs(UnmanagedType.BStr)] out string pErrorMsg, out int pErrorCode);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        public virtual extern void SetTemplate([In, MarshalAs(UnmanagedType.BStr)] string templatename);
        
        /// <summary>
        /// The value is marshalled as a VARIANT, so strings, numbers and other automation types all
        /// pass through this one parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern void AddFieldValue([In, MarshalAs(UnmanagedType.BStr)] string Field, [In, MarshalAs(UnmanagedType.Struct)] object newVal);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        public virtual extern void AddTag([In, MarshalAs(UnmanagedType.BStr)] string Field);
    }

    /// <summary>
    /// The four modes are numbered 1 to 4, and 0 is unnamed.
    /// </summary>
    public enum Snapshot_Mode
    {
        SNAPSHOTDRIVER_UI_SERVER = 1,
        SNAPSHOTDRIVER_UI_DIRECTORY = 2,
        SNAPSHOTDRIVER_BATCH_SERVER = 3,
        SNAPSHOTDRIVER_BATCH_DIRECTORY = 4
    }

    /// <summary>
    /// Zero is the auto-detect value, so an uninitialised Text_Encoding field means auto-detect
    /// when it is passed on.
    /// </summary>
    public enum Text_Encoding
    {
        TEXT_ENCODING_AUTO_DETECT = 0,
        TEXT_ENCODING_ANSI = 1,
        TEXT_ENCODING_UNICODE = 2,
        TEXT_ENCODING_UTF16BE = 3,
        TEXT_ENCODING_UTF8 = 4
    }

    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid(@"AC8CA896-B76F-4119-B1B6-A62F9FEEC5EA")]
    [ComSourceInterfaces("DocumentProcessor100._ITextExtractorEvents\0\0")]
    public partial class TextExtractorClass : ITextExtractor, TextExtractor, _ITextExtractorEvents_Event
    {
        /// <summary>
        /// The document crosses as IDispatch, and PageAction crosses as the integer value of its
        /// enum.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void ExtractText([In, MarshalAs(UnmanagedType.IDispatch)] object Document, [In] int PageIndex, [In] Import_Page_Action PageAction);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void ExtractTextFromFile([In, MarshalAs(UnmanagedType.BStr)] string FileName, [In, MarshalAs(UnmanagedType.IDispatch)] object Document, [In] int PageIndex, [In] Import_Page_Action PageAction);
        
        /// <summary>
        /// This takes a file extension and returns a Document_Type_Support value, so a caller can
        /// check support before calling ExtractTextFromFile.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern Document_Type_Support CanExtractText([In, MarshalAs(UnmanagedType.BStr)] string Extension);
    }

    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid(@"4D85CECB-CF4C-4109-B867-300053FE539B")]
    public class WatermarkSpecificationClass : IWatermarkSpecification, WatermarkSpecification
    {
        /// <summary>
        /// Either initializer fills the specification: this one from a tag automation object, the
        /// next from text plus a database object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern void InitializeFromTag([In, MarshalAs(UnmanagedType.IDispatch)] object Tag);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        public virtual extern void InitializeFromGroupWatermark([In, MarshalAs(UnmanagedType.BStr)] string Text, [In, MarshalAs(UnmanagedType.IDispatch)] object Database);
    }

    /// <summary>
    /// A .NET sink that implements this interface is called through IDispatch::Invoke by DispId.
    /// The numbers 1 and 2 must therefore match what the server sends.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid(@"833A0AB1-93F5-4C03-A4D1-494B18DC1BD2")]
    public interface _IDocumentExporterEvents
    {
        /// <summary>
        /// Cancel is passed by reference, so a value the handler assigns is returned to the server
        /// when the call completes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void PageExported([In] int PageNumber, [In] int TotalPages, [In] ref bool Cancel);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void InvalidChecksum([In] ref bool Cancel);
    }

    /// <summary>
    /// ComVisible(false) keeps these delegates out of COM. Their parameters mirror the event
    /// interface methods one for one, so a signature change must be made in both places.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IDocumentExporterEvents_InvalidChecksumEventHandler([In] ref bool Cancel);

    [ComVisible(false)]
    public delegate void _IDocumentExporterEvents_PageExportedEventHandler([In] int PageNumber, [In] int TotalPages, [In] ref bool Cancel);

    [Guid("33E9AF93-CC1C-4595-9BC8-6439633E16DF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface _IDocumentImporterEvents
    {
        /// <summary>
        /// This is the only callback of the importer event interface, dispatched as DispId 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void PageImported([In] int PageNumber, [In] int TotalPages, [In] ref bool Cancel);
    }

    [ComVisible(false)]
    public delegate void _IDocumentImporterEvents_PageImportedEventHandler([In] int PageNumber, [In] int TotalPages, [In] ref bool Cancel);

    [ComImport]
    [Guid("20AB92D7-1D53-4038-B42B-0570237004C0")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IImportEngineEvents
    {
        /// <summary>
        /// The counts here are documents, not pages, unlike the other events.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void DocProcessed([In] int CurrentDoc, [In] int TotalDocs, [In] ref bool Cancel);
    }

    [ComVisible(false)]
    public delegate void _IImportEngineEvents_DocProcessedEventHandler([In] int CurrentDoc, [In] int TotalDocs, [In] ref bool Cancel);

    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid(@"D8DE75E6-651B-4C53-B934-AD9084F6CCE8")]
    public interface _IOCREngineEvents
    {
        /// <summary>
        /// This is the callback behind the OCR engine's event source.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void PageCompleted([In] int PageNumber, [In] int TotalPages, [In] ref bool Cancel);
    }

    [ComVisible(false)]
    public delegate void _IOCREngineEvents_PageCompletedEventHandler([In] int PageNumber, [In] int TotalPages, [In] ref bool Cancel);

    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid(@"2D1E6142-A02E-4F69-8C83-292B5C3525A5")]
    public interface _ITextExtractorEvents
    {
        /// <summary>
        /// This is the callback behind the text extractor's event source, with the same shape as
        /// PageCompleted.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void PageTextExtracted([In] int PageNumber, [In] int TotalPages, [In] ref bool Cancel);
    }

    /// <summary>
    /// This delegate matches PageTextExtracted, so a change to either signature must be made to
    /// both.
    /// </summary>
    [ComVisible(false)]
    public delegate void _ITextExtractorEvents_PageTextExtractedEventHandler([In] int PageNumber, [In] int TotalPages, [In] ref bool Cancel);
}
