/*
 * Event sink for the OCR engine: each PageCompleted call arriving from COM is forwarded to the
 * single delegate set by the provider, and is ignored when none is set.
 */
namespace DocumentProcessor102 {
    using System.Runtime.InteropServices;
    
    
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IOCREngineEvents_SinkHelper : _IOCREngineEvents {
        
        public _IOCREngineEvents_PageCompletedEventHandler m_PageCompletedDelegate;
        
        /// <summary>
        /// Advise cookie used later by Unadvise.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// cancel is by ref, so the handler can change the value the COM caller reads back.
        /// </summary>
        public void PageCompleted(int current, int total, ref bool cancel) {
            if ((m_PageCompletedDelegate != null)) {
                m_PageCompletedDelegate(current, total, ref cancel);
            }
        }
        
        internal _IOCREngineEvents_SinkHelper() {
            m_dwCookie = 0;
            m_PageCompletedDelegate = null;
        }
    }
}
