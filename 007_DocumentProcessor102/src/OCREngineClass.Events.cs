using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
    public partial class OCREngineClass
    {
        public virtual extern event _IOCREngineEvents_PageCompletedEventHandler PageCompleted;
    }
}
