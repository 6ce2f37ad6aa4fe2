/*
 * Sink for the import engine's events: COM calls DocProcessed on it, and it forwards the call to
 * the one delegate it holds, if one is set.
 */
namespace DocumentProcessor102 {
    using System.Runtime.InteropServices;
    
    
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IImportEngineEvents_SinkHelper : _IImportEngineEvents {
        
        public _IImportEngineEvents_DocProcessedEventHandler m_DocProcessedDelegate;
        
        /// <summary>
        /// Cookie from Advise, kept so remove can Unadvise exactly this helper.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Because cancel is passed by ref, the handler's change reaches the COM caller; with no
        /// delegate, cancel is unchanged.
        /// </summary>
        public void DocProcessed(int current, int total, ref bool cancel) {
            if ((m_DocProcessedDelegate != null)) {
                m_DocProcessedDelegate(current, total, ref cancel);
            }
        }
        
        internal _IImportEngineEvents_SinkHelper() {
            m_dwCookie = 0;
            m_DocProcessedDelegate = null;
        }
    }
}
