using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComEventInterface(typeof(_IImportEngineEvents), typeof(_IImportEngineEvents_EventProvider))]
    public interface _IImportEngineEvents_Event
    {
        event _IImportEngineEvents_DocProcessedEventHandler DocProcessed;
    }
}
