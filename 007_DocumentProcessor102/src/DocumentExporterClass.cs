/*
 * Wraps a COM export object for .NET callers. Every method is an extern InternalCall tagged with a
 * DispId, so the runtime forwards each call to the COM object by its dispatch ID and no managed
 * body runs. The arguments are a page collection, a file name, single page objects and a watermark
 * specification. The ComSourceInterfaces attribute ties the class to the _IDocumentExporterEvents
 * source interface, which is the interface the matching event provider connects to.
 */
namespace DocumentProcessor102 {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    
    [ComImport()]
    [Guid("1A557F6D-0D93-4C6F-9A3D-6AD9FE838FA6")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("DocumentProcessor102._IDocumentExporterEvents\0\0")]
    public partial class DocumentExporterClass : IDocumentExporter, DocumentExporter, _IDocumentExporterEvents_Event {
        
        /// <summary>
        /// MarkedPages crosses to COM as an IDispatch pointer, so any object passed in must be
        /// exposable through IDispatch.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void AddSourcePages([In()] [MarshalAs(UnmanagedType.IDispatch)] object MarkedPages);
        
        /// <summary>
        /// UnmanagedType.Struct on an object return means the COM result arrives as a VARIANT and
        /// is unwrapped into whatever managed type it carries.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object Export();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern void ExportToFile([In()] [MarshalAs(UnmanagedType.BStr)] string FileName);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(17)]
        public virtual extern void ClearCache();
        
        /// <summary>
        /// SpecialName marks this as the get accessor of a property that takes a Page argument, so
        /// callers read it per page rather than once for the exporter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(19)]
        public virtual extern int get_ImageHeight([In()] [MarshalAs(UnmanagedType.IDispatch)] object Page);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(25)]
        public virtual extern int get_ImageXResolution([In()] [MarshalAs(UnmanagedType.IDispatch)] object Page);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(26)]
        public virtual extern int get_ImageYResolution([In()] [MarshalAs(UnmanagedType.IDispatch)] object Page);
        
        /// <summary>
        /// The watermark is passed as its COM interface pointer rather than through IDispatch.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(27)]
        public virtual extern void AddWatermark([In()] [MarshalAs(UnmanagedType.Interface)] WatermarkSpecification Watermark);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(28)]
        public virtual extern void ClearWatermarks();
    }
}
