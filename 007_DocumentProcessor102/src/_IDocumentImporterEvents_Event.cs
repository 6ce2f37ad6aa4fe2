using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComEventInterface(typeof(_IDocumentImporterEvents), typeof(_IDocumentImporterEvents_EventProvider))]
    public interface _IDocumentImporterEvents_Event
    {
        event _IDocumentImporterEvents_PageImportedEventHandler PageImported;
    }
}
