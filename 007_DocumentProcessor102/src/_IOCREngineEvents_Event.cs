using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComEventInterface(typeof(_IOCREngineEvents), typeof(_IOCREngineEvents_EventProvider))]
    public interface _IOCREngineEvents_Event
    {
        event _IOCREngineEvents_PageCompletedEventHandler PageCompleted;
    }
}
