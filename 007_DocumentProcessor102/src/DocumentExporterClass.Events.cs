using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
    public partial class DocumentExporterClass
    {
        public virtual extern event _IDocumentExporterEvents_InvalidChecksumEventHandler InvalidChecksum;
        public virtual extern event _IDocumentExporterEvents_PageExportedEventHandler PageExported;
    }
}
