// Temporary, until the document-services stand-in (issue 10) is in the build: the two namespaces that
// Util.cs, GenerateReportHelper.cs and EntryEffectiveRightsReport.cs name in a using directive, and the two
// workers that ClientHelperService creates, whose files (PdfExportHelper.cs, PdfImportHelper.cs) wait for it.
// Delete this file and the two Compile Remove lines once issue 10 has landed.
namespace Obnevio.DocumentServices { }
namespace Obnevio.PdfServices { }

namespace Obnevio.Client.ClientHelper
{
    class PdfExportHelper : WorkerOperation
    {
        public PdfExportHelper(string operationId) : base(operationId) { }
        public override void DoWork() { throw new System.NotSupportedException("ExportPDF waits for the document-services stand-in (issue 10)"); }
    }

    class PdfImportHelper : WorkerOperation
    {
        public PdfImportHelper(string operationId) : base(operationId) { }
        public override void DoWork() { throw new System.NotSupportedException("GeneratePages waits for the document-services stand-in (issue 10)"); }
    }
}
