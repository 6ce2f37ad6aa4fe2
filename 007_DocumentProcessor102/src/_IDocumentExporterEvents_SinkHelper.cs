/*
 * Receives calls on the exporter's COM event interface and passes each one to the delegate stored
 * for that event. One instance serves one subscription, so only one of its two delegates is set,
 * and the other event does nothing for it.
 */
namespace DocumentProcessor102 {
    using System.Runtime.InteropServices;
    
    
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IDocumentExporterEvents_SinkHelper : _IDocumentExporterEvents {
        
        public _IDocumentExporterEvents_PageExportedEventHandler m_PageExportedDelegate;
        
        public _IDocumentExporterEvents_InvalidChecksumEventHandler m_InvalidChecksumDelegate;
        
        /// <summary>
        /// Cookie returned by Advise when this helper was connected; Unadvise needs it to
        /// disconnect this helper.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// cancel is passed by ref, so a value the handler sets flows back to the COM caller. With
        /// no delegate, cancel stays as the caller sent it.
        /// </summary>
        public void PageExported(int current, int total, ref bool cancel) {
            if ((m_PageExportedDelegate != null)) {
                m_PageExportedDelegate(current, total, ref cancel);
            }
        }
        
        /// <summary>
        /// Passes cancel by ref to the handler in the same way; a helper created for PageExported
        /// leaves it untouched.
        /// </summary>
        public void InvalidChecksum(ref bool cancel) {
            if ((m_InvalidChecksumDelegate != null)) {
                m_InvalidChecksumDelegate(ref cancel);
            }
        }
        
        internal _IDocumentExporterEvents_SinkHelper() {
            m_dwCookie = 0;
            m_PageExportedDelegate = null;
            m_InvalidChecksumDelegate = null;
        }
    }
}
