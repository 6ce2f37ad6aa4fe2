/*
 * Sink handed to the text extractor's connection point: it forwards each PageTextExtracted call to
 * the stored delegate, and does nothing when no delegate is set.
 */
namespace DocumentProcessor102 {
    using System.Runtime.InteropServices;
    
    
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _ITextExtractorEvents_SinkHelper : _ITextExtractorEvents {
        
        public _ITextExtractorEvents_PageTextExtractedEventHandler m_PageTextExtractedDelegate;
        
        /// <summary>
        /// Cookie from Advise; Unadvise uses it to disconnect this helper.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// The handler gets cancel by ref, so its change is returned to the COM caller; with no
        /// delegate, cancel keeps its incoming value.
        /// </summary>
        public void PageTextExtracted(int current, int total, ref bool cancel) {
            if ((m_PageTextExtractedDelegate != null)) {
                m_PageTextExtractedDelegate(current, total, ref cancel);
            }
        }
        
        internal _ITextExtractorEvents_SinkHelper() {
            m_dwCookie = 0;
            m_PageTextExtractedDelegate = null;
        }
    }
}
