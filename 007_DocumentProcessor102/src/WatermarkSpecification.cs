using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
    [ComImport]
    [Guid("F61FDDA0-056A-59E3-BF89-7F599129E202")]
    [CoClass(typeof(WatermarkSpecificationClass))]
    public interface WatermarkSpecification : IWatermarkSpecification
    {
    }
}
