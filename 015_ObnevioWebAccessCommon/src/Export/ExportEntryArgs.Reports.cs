using Obnevio.WebAccess.Common.Export;

namespace Obnevio.WebAccess.Common
{
    public partial class ExportEntryArgs
    {
        /// <summary>What a listing report covers and how it is written, for report exports.</summary>
        public ExportReportOptions ReportOptions;
    }
}
