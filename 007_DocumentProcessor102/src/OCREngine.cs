using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
    [ComImport]
    [Guid("9AC859E2-19FA-5B6C-9A86-5568BAB4D893")]
    [CoClass(typeof(OCREngineClass))]
    public interface OCREngine : IOCREngine, _IOCREngineEvents_Event
    {
    }
}
