using System.Collections.Generic;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Export;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// What ExportServiceManager hands to an export job's worker thread.
    /// </summary>
    public partial class ExportEntryArgs
    {
        public ExportType ExportType;
        public string[] Ids;
        public WARepository WARepository;
        /// <summary>Options of the export by name ("PageRange", "Watermark", "UseSecurity", ...).</summary>
        public Dictionary<string, object> Options;
        /// <summary>The report's format ("CSV", "EXCEL", ...), for report exports.</summary>
        public string ReportFormat;
    }

    /// <summary>Arguments of a job that exports each entry on its own terms.</summary>
    public class SingleExportEntryArgs : ExportEntryArgs
    {
        /// <summary>The pages to export of each entry, in the order of Ids; null for all pages.</summary>
        public List<int>[] Pages;
        public string Watermark;
        public List<int> TagWatermarks;
        public Search SearchObj;
        public string Format;
        public Listings.RecordsSubview Subview;
    }

    /// <summary>Arguments of a job that makes one file of all the entries.</summary>
    public class MultiExportEntryArgs : ExportEntryArgs
    {
        /// <summary>Per entry, whether only some of its pages are exported.</summary>
        public bool[] Pages;
        /// <summary>Per entry, whether it carries a watermark.</summary>
        public bool[] Watermarks;
    }
}
