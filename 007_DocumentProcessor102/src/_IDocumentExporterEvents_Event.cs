using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComEventInterface(typeof(_IDocumentExporterEvents), typeof(_IDocumentExporterEvents_EventProvider))]
    public interface _IDocumentExporterEvents_Event
    {
        event _IDocumentExporterEvents_InvalidChecksumEventHandler InvalidChecksum;
        event _IDocumentExporterEvents_PageExportedEventHandler PageExported;
    }
}
