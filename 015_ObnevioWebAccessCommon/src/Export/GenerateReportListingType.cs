namespace Obnevio.WebAccess.Common.Export
{
    /// <summary>
    /// Output formats for a report listing; the numbers are kept fixed.
    /// </summary>
    public enum GenerateReportListingType
    {
        HTML_TABLE = 0,
        HTML_LIST = 1,
        CSV = 2,
        JSON = 3,
        EXCEL = 4,
        // the names the printable listing download page reads from its "t" parameter
        Csv = CSV,
        Json = JSON,
        Xlsx = EXCEL,
    }
}
