using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
    [ComImport]
    [Guid("AB050777-ACEF-5C5E-A2A9-F53535B714FC")]
    [CoClass(typeof(DocumentExporterClass))]
    public interface DocumentExporter : IDocumentExporter, _IDocumentExporterEvents_Event
    {
    }
}
