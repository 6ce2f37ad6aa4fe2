using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
    internal sealed partial class _IDocumentExporterEvents_EventProvider
    {
        event _IDocumentExporterEvents_InvalidChecksumEventHandler _IDocumentExporterEvents_Event.InvalidChecksum
        {
            add { add_InvalidChecksum(value); }
            remove { remove_InvalidChecksum(value); }
        }

        event _IDocumentExporterEvents_PageExportedEventHandler _IDocumentExporterEvents_Event.PageExported
        {
            add { add_PageExported(value); }
            remove { remove_PageExported(value); }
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
                foreach (_IDocumentExporterEvents_SinkHelper helper in m_aEventSinkHelpers)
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
