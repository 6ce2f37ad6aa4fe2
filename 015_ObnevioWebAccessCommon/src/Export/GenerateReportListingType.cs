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
        // the names the report dialog checks the export right for: the listing as a table or as
        // CSV, and the print preview (the listing as a list)
        ListingHTML = HTML_TABLE,
        ListingCSV = CSV,
        PrintPreview = HTML_LIST,
        // the list export's HTML report options: entries as links only, or links with a preview
        // (the column selector shows a stored LinksOnly as LinksAndPreview)
        LinksOnly = 5,
        LinksAndPreview = 6,
    }
}
