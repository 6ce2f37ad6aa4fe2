/*
 * Connects a document-processing COM library to .NET events and calls. Five sealed sink classes
 * each implement one event interface. When the COM side raises an event, the sink passes the
 * arguments on to its delegate field if that field is set, and otherwise drops the event.
 * DocumentExporterClass is an imported COM class whose extern members the runtime binds to the COM
 * object by dispatch ID, and it raises its events through _IDocumentExporterEvents.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace DocumentProcessor100
{
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IDocumentExporterEvents_SinkHelper : _IDocumentExporterEvents
    {
        /// <summary>
        /// Stays null until a handler is assigned, and while it is null PageExported does nothing.
        /// </summary>
        public _IDocumentExporterEvents_PageExportedEventHandler m_PageExportedDelegate;
        public _IDocumentExporterEvents_InvalidChecksumEventHandler m_InvalidChecksumDelegate;
        /// <summary>
        /// Set to 0 by the constructor, and no member of this class reads or changes it after that.
        /// </summary>
        public int m_dwCookie;

        public void PageExported(int a, int b, ref bool c)
        {
            if (m_PageExportedDelegate != null)
            {
                // c is passed by reference, so a value the handler assigns to it reaches the COM
                // caller when this returns; with no handler, c keeps the caller's value.
                m_PageExportedDelegate(a, b, ref c);
            }
        }

        public void InvalidChecksum(ref bool a)
        {
            if (m_InvalidChecksumDelegate != null)
            {
                // The handler can change a by reference for the COM caller; with no handler, a
                // keeps the caller's value.
                m_InvalidChecksumDelegate(ref a);
            }
        }

        /// <summary>
        /// Internal, so only this assembly can create a sink, and every field starts empty or zero.
        /// </summary>
        internal _IDocumentExporterEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_PageExportedDelegate = null;
            m_InvalidChecksumDelegate = null;
        }
    }

    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IDocumentImporterEvents_SinkHelper : _IDocumentImporterEvents
    {
        public _IDocumentImporterEvents_PageImportedEventHandler m_PageImportedDelegate;
        public int m_dwCookie;

        public void PageImported(int a, int b, ref bool c)
        {
            if (m_PageImportedDelegate != null)
            {
                // Same forwarding as the exporter sink: the handler's write to c goes back to the
                // COM caller.
                m_PageImportedDelegate(a, b, ref c);
            }
        }

        internal _IDocumentImporterEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_PageImportedDelegate = null;
        }
    }

    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IOCREngineEvents_SinkHelper : _IOCREngineEvents
    {
        public _IOCREngineEvents_PageCompletedEventHandler m_PageCompletedDelegate;
        public int m_dwCookie;

        public void PageCompleted(int a, int b, ref bool c)
        {
            if (m_PageCompletedDelegate != null)
            {
                // With no handler, the event is dropped and c is unchanged.
                m_PageCompletedDelegate(a, b, ref c);
            }
        }

        internal _IOCREngineEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_PageCompletedDelegate = null;
        }
    }

    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _ITextExtractorEvents_SinkHelper : _ITextExtractorEvents
    {
        public _ITextExtractorEvents_PageTextExtractedEventHandler m_PageTextExtractedDelegate;
        public int m_dwCookie;

        public void PageTextExtracted(int a, int b, ref bool c)
        {
            if (m_PageTextExtractedDelegate != null)
            {
                // c flows back by reference, as in the other sinks.
                m_PageTextExtractedDelegate(a, b, ref c);
            }
        }

        internal _ITextExtractorEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_PageTextExtractedDelegate = null;
        }
    }

    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IImportEngineEvents_SinkHelper : _IImportEngineEvents
    {
        public _IImportEngineEvents_DocProcessedEventHandler m_DocProcessedDelegate;
        public int m_dwCookie;

        public void DocProcessed(int a, int b, ref bool c)
        {
            if (m_DocProcessedDelegate != null)
            {
                // With no handler, the event is dropped and c is unchanged.
                m_DocProcessedDelegate(a, b, ref c);
            }
        }

        internal _IImportEngineEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_DocProcessedDelegate = null;
        }
    }

    [ComSourceInterfaces("DocumentProcessor100._IDocumentExporterEvents\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    [Guid("0DFBB522-B066-45D1-B8A2-F9EFA52A3868")]
    public partial class DocumentExporterClass : IDocumentExporter, DocumentExporter, _IDocumentExporterEvents_Event
    {
        /// <summary>
        /// Each DispId must match the dispatch identifier in the COM type library; the numbers skip
        /// values, so they cannot be renumbered in sequence.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AddSourcePages([In][MarshalAs(UnmanagedType.IDispatch)] object MarkedPages);
        /// <summary>
        /// UnmanagedType.Struct on an object return marshals it as a VARIANT, so the result's
        /// runtime type depends on what the COM object stores.
        /// </summary>
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern object Export();
        /// <summary>
        /// FileName is marshaled as a BSTR.
        /// </summary>
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ExportToFile([In][MarshalAs(UnmanagedType.BStr)] string FileName);
        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ClearCache();
        /// <summary>
        /// SpecialName with the get_ prefix makes this a property getter; the Page argument makes
        /// it an indexed property read one page at a time.
        /// </summary>
        [DispId(19)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_ImageHeight([In][MarshalAs(UnmanagedType.IDispatch)] object Page);
        [DispId(25)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_ImageXResolution([In][MarshalAs(UnmanagedType.IDispatch)] object Page);
        [DispId(26)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_ImageYResolution([In][MarshalAs(UnmanagedType.IDispatch)] object Page);
        /// <summary>
        /// The watermark is passed as a COM interface pointer, not as a dispatch object like the
        /// page arguments.
        /// </summary>
        [DispId(27)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AddWatermark([In][MarshalAs(UnmanagedType.Interface)] WatermarkSpecification Watermark);
        [DispId(28)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ClearWatermarks();
    }
}
