using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
    [ComImport]
    [Guid("CC31B50C-D26D-507E-98B7-8276FCAEE691")]
    [CoClass(typeof(SnapshotDriverClass))]
    public interface SnapshotDriver : ISnapshotDriver
    {
    }
}
