/*
 * Sink object handed to the importer's connection point: each PageImported call from COM is passed
 * to the stored delegate, or dropped if none is set.
 */
namespace DocumentProcessor102 {
    using System.Runtime.InteropServices;
    
    
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IDocumentImporterEvents_SinkHelper : _IDocumentImporterEvents {
        
        public _IDocumentImporterEvents_PageImportedEventHandler m_PageImportedDelegate;
        
        /// <summary>
        /// Advise cookie; remove passes it to Unadvise to disconnect this helper.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// cancel goes to the handler by ref, so setting it in the handler changes the value the
        /// COM caller sees.
        /// </summary>
        public void PageImported(int current, int total, ref bool cancel) {
            if ((m_PageImportedDelegate != null)) {
                m_PageImportedDelegate(current, total, ref cancel);
            }
        }
        
        internal _IDocumentImporterEvents_SinkHelper() {
            m_dwCookie = 0;
            m_PageImportedDelegate = null;
        }
    }
}
