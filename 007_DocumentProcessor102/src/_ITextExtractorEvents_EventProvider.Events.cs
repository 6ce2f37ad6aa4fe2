using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
    internal sealed partial class _ITextExtractorEvents_EventProvider
    {
        event _ITextExtractorEvents_PageTextExtractedEventHandler _ITextExtractorEvents_Event.PageTextExtracted
        {
            add { add_PageTextExtracted(value); }
            remove { remove_PageTextExtracted(value); }
        }

        /// <summary>
        /// Unadvises every sink helper still connected and releases the connection point.
        /// </summary>
        public void Finalize()
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    return;
                }
                foreach (_ITextExtractorEvents_SinkHelper helper in m_aEventSinkHelpers)
                {
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                }
                m_aEventSinkHelpers.Clear();
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
            }
        }
    }
}
