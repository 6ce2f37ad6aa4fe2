using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComEventInterface(typeof(_ITextExtractorEvents), typeof(_ITextExtractorEvents_EventProvider))]
    public interface _ITextExtractorEvents_Event
    {
        event _ITextExtractorEvents_PageTextExtractedEventHandler PageTextExtracted;
    }
}
