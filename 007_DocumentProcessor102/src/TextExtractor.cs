using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
    [ComImport]
    [Guid("6B2A9553-0049-571F-808F-DE2C2B24DCE2")]
    [CoClass(typeof(TextExtractorClass))]
    public interface TextExtractor : ITextExtractor, _ITextExtractorEvents_Event
    {
    }
}
