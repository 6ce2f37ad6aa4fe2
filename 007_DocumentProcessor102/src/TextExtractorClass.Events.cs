using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
    public partial class TextExtractorClass
    {
        public virtual extern event _ITextExtractorEvents_PageTextExtractedEventHandler PageTextExtracted;
    }
}
