/*
 * Turns a sequence of rights-audit data sets into one downloadable report file, as CSV, an Excel
 * workbook or a printable HTML page. The constructor fixes the extension and MIME type from the
 * listing type, and for HTML it creates the single output file and writes its header. The public
 * RenderReport either builds one workbook with a worksheet per data set, or hands each data set to
 * the private overload, which writes a separate CSV temp file or appends to the HTML file.
 * FinishReport must run after all rendering: it zips several CSVs, closes the HTML body and picks
 * the download name. Only then do the four properties hold their final values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Export;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Security
{
    /// <summary>
    /// Accumulates state across calls, so one instance serves one report request of one listing
    /// type.
    /// </summary>
    public class MultiReportWriter
    {
        /// <summary>
        /// Temp file paths. CSV adds one per data set. Excel adds one per public RenderReport call.
        /// HTML has one file at index 0, created in the constructor.
        /// </summary>
        private List<string> reportFiles = new List<string>();
        /// <summary>
        /// For CSV, the unique entry name (with extension) of each file, kept at the same index as
        /// its path in reportFiles. For Excel, the raw report name of each worksheet.
        /// </summary>
        private List<string> reportNames = new List<string>();
        /// <summary>
        /// Names already taken, compared case-insensitively, so "Audit" and "AUDIT" collide. It
        /// holds sheet names for Excel and file names for CSV.
        /// </summary>
        private HashSet<string> usedNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private Token reportToken;
        private GenerateReportListingType reportType;
        /// <summary>
        /// Set by FinishReport and read through ReportPath and ReportName. Both stay null until
        /// then, and also if nothing was rendered.
        /// </summary>
        private string finishedReportFile;
        private string finishedFileName;
        /// <summary>
        /// Also read by GetReportFilePath, so it must hold the wanted extension before any temp
        /// path is made. FinishReport changes it to "zip" or null.
        /// </summary>
        private string extension;
        private string mimeType;

        WARepository repo;
        /// <summary>
        /// Called with a sanitized report name or a single report name, and with null when one name
        /// must cover several reports.
        /// </summary>
        FormatReportFileName formatFileName;

        /// <summary>
        /// Separator, format strings and row delegate are copied from the options once. They are
        /// used by the CSV and HTML renderers.
        /// </summary>
        string separator;
        string rowFormatter;
        ReportListRowFormatter rowFormatFunc;
        string cellFormatter;

        public MultiReportWriter(WARepository waRepo, SecurityReportOptions reportOptions, Token token, FormatReportFileName formatter)
        {
            this.repo = waRepo;
            this.reportType = reportOptions.m_listingType;
            this.reportToken = token;
            this.formatFileName = formatter;

            this.separator = reportOptions.m_sepChar;
            this.rowFormatter = reportOptions.m_listingRowFormatter;
            this.rowFormatFunc = reportOptions.m_listingRowFormatFunc;
            this.cellFormatter = reportOptions.m_tableCellFormatter;

            // HTML output is a single file. Its header is written here, and every later report is
            // appended to reportFiles[0]. Any other type (JSON, the link options) sets no extension
            // or MIME type.
            switch (reportType)
            {
                case GenerateReportListingType.CSV:
                    extension = "csv";
                    mimeType = "text/csv";
                    break;
                case GenerateReportListingType.EXCEL:
                    extension = "xlsx";
                    mimeType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                    break;
                case GenerateReportListingType.HTML_TABLE:
                case GenerateReportListingType.HTML_LIST:
                    extension = "html";
                    mimeType = "text/html";
                    // The extension is assigned above, so the path ends in ".html". Every later
                    // render and the footer reopen this same file in append mode.
                    string reportFile = GetReportFilePath();
                    reportFiles.Add(reportFile);
                    using (TextWriter reportWriter = new StreamWriter(reportFile))
                    {
                        WriteHtmlHeader(reportWriter);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Places the temp file under a "Reports" folder in the configured temp directory.
        /// CreateDirectory does nothing if the folder exists. The session id and a fresh GUID keep
        /// names from colliding, e.g. "report_&lt;session&gt;_&lt;guid&gt;.csv".
        /// </summary>
        private string GetReportFilePath()
        {
            var path = Path.Combine(WAConfigHelper.GetTempDirectoryPath(), "Reports");
            Directory.CreateDirectory(path);
            return Path.Combine(path, string.Format("report_{0}_{1}.{2}", repo.SafeSessionID, Guid.NewGuid().ToString(), extension));
        }

        /// <summary>
        /// Excel limits worksheet names to 31 characters.
        /// </summary>
        const int MAX_WORKSHEET_NAME_LENGTH = 31;

        /// <summary>
        /// Replaces each of the characters [ ] : \ / * ? with an underscore, because Excel rejects
        /// them in sheet names. Null or empty input is returned unchanged.
        /// </summary>
        private static string SanitizeExcelSheetName(string sheetName)
        {
            if (string.IsNullOrEmpty(sheetName))
            {
                return sheetName;
            }

            return new System.Text.RegularExpressions.Regex("[\\[\\]:\\\\\\/\\*\\?]").Replace(sheetName, "_");
        }

        /// <summary>
        /// Entry point for each batch of data sets. Excel writes a whole workbook file per call.
        /// Other types render each data set in turn.
        /// </summary>
        public void RenderReport(IEnumerable<EntryRightsInfo> infos)
        {
            if (reportType == GenerateReportListingType.EXCEL)
            {
                var reportFile = GetReportFilePath();
                reportFiles.Add(reportFile);

                // Select is deferred, so this lambda runs only when SpreadsheetWriter.Write
                // enumerates the worksheets. reportNames and usedNames therefore change during the
                // Write call, not here.
                var worksheets = infos.Select(info =>
                {
                    var reportName = info.reportName;
                    // Truncates to the sheet-name limit, e.g. a 43-character name keeps its first
                    // 31 characters.
                    var sheetName = reportName.Substring(0, Math.Min(reportName.Length, MAX_WORKSHEET_NAME_LENGTH));

                    sheetName = SanitizeExcelSheetName(sheetName);

                    // Resolves clashes by appending 2, 3, and so on to the full report name,
                    // trimming it so the result still fits. For example, "Audit" taken gives
                    // "Audit2", then "Audit3". A 40-character name with "2" becomes its first 30
                    // characters plus "2". The result is sanitized again because reportName is
                    // raw.
                    int ii = 2;
                    while (usedNames.Contains(sheetName))
                    {
                        string postfix = ii.ToString();
                        if (reportName.Length + postfix.Length > MAX_WORKSHEET_NAME_LENGTH)
                        {
                            sheetName = reportName.Substring(0, MAX_WORKSHEET_NAME_LENGTH - postfix.Length) + postfix;
                        }
                        else
                        {
                            sheetName = reportName + postfix;
                        }
                        
                        sheetName = SanitizeExcelSheetName(sheetName);
                        ii += 1;
                    }

                    // The unsanitized full name is stored. FinishReport passes it to the file-name
                    // formatter when there is only one worksheet.
                    reportNames.Add(reportName);
                    usedNames.Add(sheetName);

                    return RenderToExcel(info.data, sheetName);
                });

                var workbookDef = new OpenXmlPowerTools.WorkbookDfn
                {
                    Worksheets = worksheets
                };

                // Writes the workbook to the temp file. This also drives the worksheet lambda
                // above and the lazy row and cell generators below.
                OpenXmlPowerTools.SpreadsheetWriter.Write(reportFile, workbookDef);
            }
            else
            {
                foreach (var info in infos)
                {
                    RenderReport(info.data, info.reportName);
                }
            }
        }

        /// <summary>
        /// Swaps every character that Path.GetInvalidFileNameChars lists for an underscore, e.g.
        /// "HR/Finance" becomes "HR_Finance".
        /// </summary>
        private static string SanitizeReportName(string name)
        {
            var sb = new StringBuilder();
            var invalids = Path.GetInvalidFileNameChars();
            foreach (var ch in name)
            {
                sb.Append(invalids.Contains(ch) ? '_' : ch);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Renders one data set. CSV gets its own file, while both HTML types append to the shared
        /// file.
        /// </summary>
        private void RenderReport(EntryRightsAuditDatum data, string reportName)
        {
            string reportFile;
            switch (reportType)
            {
                case GenerateReportListingType.CSV:
                    reportFile = GetReportFilePath();
                    // Writes UTF-16 little-endian text (Encoding.Unicode). The false flag
                    // overwrites, though the GUID path is new anyway.
                    using (TextWriter reportWriter = new StreamWriter(reportFile, false, Encoding.Unicode))
                    {
                        RenderToText(data, reportWriter, separator);
                    }
                    // The path and its entry name are added in the same call, so both lists keep
                    // matching indices for the zip step.
                    reportFiles.Add(reportFile);
                    reportName = SanitizeReportName(reportName);
                    // Clashing names get a numbered suffix. Two reports both formatted as "Rights"
                    // become "Rights.csv" and "Rights (2).csv". The check ignores case.
                    var newReportName = formatFileName(reportName);
                    var newNameFile = string.Format("{0}.{1}", newReportName, extension);
                    int ii = 2;
                    while (usedNames.Contains(newNameFile))
                    {
                        newNameFile = string.Format("{0} ({1}).{2}", newReportName, ii, extension);
                        ii += 1;
                    }
                    reportNames.Add(newNameFile);
                    usedNames.Add(newNameFile);
                    break;
                case GenerateReportListingType.EXCEL:
                    // Excel is rendered only through the public overload, so reaching this case
                    // throws.
                    throw new ArgumentException();
                case GenerateReportListingType.HTML_LIST:
                    // Appends to the file whose header the constructor wrote. The true flag opens
                    // it for appending.
                    reportFile = reportFiles[0];
                    using (TextWriter reportWriter = new StreamWriter(reportFile, true))
                    {
                        // When both a row delegate and a row format string are configured, the
                        // delegate wins.
                        if (rowFormatFunc != null)
                        {
                            RenderToHtmlList(data, reportWriter, rowFormatFunc);
                        }
                        else
                        {
                            RenderToHtmlList(data, reportWriter, rowFormatter);
                        }
                    }
                    break;
                case GenerateReportListingType.HTML_TABLE:
                    reportFile = reportFiles[0];
                    using (TextWriter reportWriter = new StreamWriter(reportFile, true))
                    {
                        RenderToHtmlTable(data, reportWriter, cellFormatter);
                    }
                    break;
            }
        }

        /// <summary>
        /// Must be called once, after the last RenderReport and before the properties are read.
        /// HTML relies on it to write the closing markup.
        /// </summary>
        public void FinishReport()
        {
            switch (reportType)
            {
                case GenerateReportListingType.CSV:
                    // Several CSV files are bundled into one archive. Zero files leave ReportPath
                    // and ReportName null.
                    if (reportFiles.Count > 1)
                    {
                        // zip up multiple reports into one download
                        extension = "zip";
                        // The extension switches before GetReportFilePath so the archive path ends
                        // in ".zip", and Extension and MimeType now describe the archive.
                        mimeType = "application/zip";
                        var zipTempPath = GetReportFilePath();
                        // reportFiles and reportNames are passed as parallel lists. The names are
                        // the deduplicated ".csv" names built during rendering.
                        ZipUtil.ZipAndRenameFiles(reportFiles, reportNames, zipTempPath, null);

                        this.finishedReportFile = zipTempPath;

                        this.finishedFileName = this.formatFileName(null);
                    }
                    else if (reportFiles.Count > 0)
                    {
                        finishedReportFile = reportFiles[0];
                        // Strips the extension so ReportName holds the base name, e.g.
                        // "Rights.csv" becomes "Rights". Extension still reports "csv".
                        finishedFileName = Path.ChangeExtension(reportNames[0], null);
                    }
                    break;
                case GenerateReportListingType.EXCEL:
                    // Counts worksheets, not files. Several worksheets get the formatter's general
                    // name, while one worksheet is named after its report. Either way the first
                    // workbook file is returned.
                    if (reportNames.Count > 1)
                    {
                        finishedReportFile = reportFiles[0];
                        finishedFileName = this.formatFileName(null);
                    }
                    else if (reportNames.Count > 0)
                    {
                        finishedReportFile = reportFiles[0];
                        finishedFileName = this.formatFileName(reportNames[0]);
                    }
                    break;
                case GenerateReportListingType.HTML_TABLE:
                case GenerateReportListingType.HTML_LIST:
                    // close html report
                    using (TextWriter reportWriter = new StreamWriter(reportFiles[0], true))
                        WriteHtmlFooter(reportWriter);
                    finishedReportFile = reportFiles[0];
                    // The extension becomes null and finishedFileName is never set here, so
                    // ReportName stays null for HTML.
                    extension = null;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// These read-only views show meaningful values only after FinishReport.
        /// </summary>
        public string ReportPath { get { return finishedReportFile; } }
        public string ReportName { get { return finishedFileName; } }
        public string Extension { get { return extension; } }
        public string MimeType { get { return mimeType; } }

        /// <summary>
        /// Writes title and subtitle lines, a header row of column names, then one line per entry.
        /// Cells are joined by the configured separator and escaped for quoting.
        /// </summary>
        private void RenderToText(EntryRightsAuditDatum data, TextWriter reportWriter, string separator)
        {
            reportWriter.WriteLine(data.reportTitle);
            reportWriter.WriteLine(data.reportSubtitle);
            //Write the Column Names
            for (int ii = 0; ii < data.columnNames.Length; ii++)
            {
                if (ii != 0)
                    reportWriter.Write(separator);

                string value = data.columnNames[ii];
                reportWriter.Write(EscapeString(value, separator));
            }
            // Rows end with a bare "\n". The title and subtitle lines end with WriteLine's
            // newline.
            reportWriter.Write("\n");

            //Write the Entry Information
            foreach (var entry in data.result)
            {
                // Each entry is read for as many cells as there are column names, so entries must
                // be at least that long.
                for (int jj = 0; jj < data.columnNames.Length; jj++)
                {
                    if (jj != 0)
                        reportWriter.Write(separator);

                    string value = entry[jj];
                    // Null or empty cells write nothing, leaving two adjacent separators. Carriage
                    // returns and line feeds are removed so each entry stays on one line. Column
                    // names are not stripped.
                    if (!string.IsNullOrEmpty(value))
                    {
                        value = value.Replace("\r", "");
                        value = value.Replace("\n", "");
                        reportWriter.Write(EscapeString(value, separator));
                    }
                }
                reportWriter.Write("\n");
            }
        }

        /// <summary>
        /// Builds a worksheet from three heading rows (bold title, subtitle, bold column names)
        /// followed by the data rows. Concat is lazy, so the data rows are made only when the
        /// writer enumerates them.
        /// </summary>
        private OpenXmlPowerTools.WorksheetDfn RenderToExcel(EntryRightsAuditDatum data, string sheetName)
        {
            // The session locale is fetched once per worksheet and shared by every date cell.
            var locale = repo.SessionAdapter.GetSessionLocale();

            var rows = new List<OpenXmlPowerTools.RowDfn>();

            rows.Add(new OpenXmlPowerTools.RowDfn
            {
                Cells = new[] { new OpenXmlPowerTools.CellDfn { Value = data.reportTitle, Bold = true } }
            });
            rows.Add(new OpenXmlPowerTools.RowDfn
            {
                Cells = new[] { new OpenXmlPowerTools.CellDfn { Value = data.reportSubtitle } }
            });
            rows.Add(new OpenXmlPowerTools.RowDfn
            {
                Cells = data.columnNames.Select(name => new OpenXmlPowerTools.CellDfn { Value = name, Bold = true })
            });

            return new OpenXmlPowerTools.WorksheetDfn
            {
                Name = sheetName,
                Rows = Enumerable.Concat(rows, MakeDataRows(data, locale))
            };
        }

        /// <summary>
        /// rawResult is optional and may be shorter than result. Rows without raw data pass null,
        /// and their cells fall back to display text.
        /// </summary>
        private IEnumerable<OpenXmlPowerTools.RowDfn> MakeDataRows(EntryRightsAuditDatum data, ISessionLocale locale)
        {
            for (int rowIndex = 0; rowIndex < data.result.Length; rowIndex++)
            {
                var entryData = data.result[rowIndex];
                object[] rawEntryData = null;
                if (data.rawResult != null && data.rawResult.Length > rowIndex)
                {
                    rawEntryData = data.rawResult[rowIndex];
                }
                var cells = MakeRowCells(data, locale, rawEntryData, entryData, rowIndex);
                yield return new OpenXmlPowerTools.RowDfn { Cells = cells };
            }
        }

        /// <summary>
        /// Prefers a typed cell value from the raw data over the display string. A DateTime is
        /// localized, except in Date template fields, where only the date part is kept without a
        /// time-zone shift. An int, double or decimal is passed through as is. Anything else, or
        /// missing raw data, yields the text.
        /// </summary>
        private IEnumerable<OpenXmlPowerTools.CellDfn> MakeRowCells(EntryRightsAuditDatum data, ISessionLocale locale, object[] rawEntryData, string[] entryData, int rowIndex)
        {
            for (int colIndex = 0; colIndex < data.columnNames.Length; colIndex++)
            {
                object cellValue = null;
                string cellText = entryData[colIndex];

                if (rawEntryData != null && rawEntryData.Length > colIndex)
                {
                    if (rawEntryData[colIndex] is DateTime)
                    {
                        DateTime isoTimeStamp = (DateTime)rawEntryData[colIndex];
                        // it's a date time value we need to localize it.
                        // if it's a date field we want just want to localize the date portion,
                        // and don't want to apply any any time offsets.
                        if (data.isField[colIndex])
                        {
                            // The field definition is looked up by the column name. isField marks
                            // which columns are template fields.
                            var fieldTemplate = repo.FieldCache.RetrieveTemplateField(repo, data.columnNames[colIndex]);
                            if (fieldTemplate.FieldType == RepositoryAccess.FieldType.Date)
                            {
                                cellValue = isoTimeStamp.Date;
                            }
                            else
                            {
                                cellValue = locale.ToLocalTime(isoTimeStamp);
                            }
                        }
                        else
                        {
                            cellValue = locale.ToLocalTime(isoTimeStamp);
                        }
                    }
                    else if (rawEntryData[colIndex] is int || rawEntryData[colIndex] is double || rawEntryData[colIndex] is decimal)
                    {
                        cellValue = rawEntryData[colIndex];
                    }
                }

                // Text cells are explicitly left-aligned. Typed cells set no alignment.
                if (cellValue == null)
                {
                    yield return new OpenXmlPowerTools.CellDfn 
                    { 
                        Value = cellText,
                        HorizontalCellAlignment = OpenXmlPowerTools.HorizontalCellAlignment.Left,
                    };
                }
                else
                {
                    yield return new OpenXmlPowerTools.CellDfn
                    {
                        Value = cellValue,
                    };
                }
            }
        }

        /// <summary>
        /// Writes the page start: inline CSS for bordered tables and the Alt row shade, body
        /// direction from the string table, and an onLoad hook whose function the footer defines.
        /// </summary>
        private void WriteHtmlHeader(TextWriter reportWriter)
        {
            reportWriter.Write(
@"<html><head><title></title>
                        <STYLE type=""text/css"">
                        body, table { font-family: Arial, Sans-Serif; }
                        table { border: 1px solid #AAAAAA; }
                        td, th{ border-right: 1px solid #AAAAAA; border-bottom: 1px solid #AAAAAA; }
                        th { background-color: #DDDDDD; }
                        .Alt{ background-color: #F8F8F8; }
                        span.CHClass { font-weight : bold; }
                        </STYLE>
                        <meta charset=""UTF-16"">
                        </head><body dir=""" + StringTable.GetString("_DIRECTION") + @""" onLoad=bodyOnLoad()>");
        }

        /// <summary>
        /// Closes the body, defines bodyOnLoad to open the print dialog after 100 ms, and closes
        /// the html element.
        /// </summary>
        private void WriteHtmlFooter(TextWriter reportWriter)
        {
            reportWriter.Write("</body>");
            reportWriter.Write("<script>function bodyOnLoad() { setTimeout(function() { window.print(); }, 100) }</script>");
            reportWriter.Write("</html>");
        }

        /// <summary>
        /// Emits an encoded title and subtitle, a bordered table of all entries, and a legend table
        /// explaining the access-right column abbreviations.
        /// </summary>
        private static void RenderToHtmlTable(EntryRightsAuditDatum data, TextWriter reportWriter, string tableCellFormatter)
        {
            // Header and legend cells align right for right-to-left languages and left otherwise.
            var dir = StringTable.GetString("_DIRECTION") == "rtl"
                ? "right"
                : "left";

            reportWriter.Write(string.Format("<h3>{0}</h3>", HttpUtility.HtmlEncode(data.reportTitle)));
            reportWriter.Write(string.Format("<h4>{0}</h4>", HttpUtility.HtmlEncode(data.reportSubtitle)));
            reportWriter.Write(@"<table cellpadding=3 cellspacing=0>");

            //Write the Column Names
            reportWriter.Write("<tr>");

            for (int ii = 0; ii < data.columnNames.Length; ii++)
                reportWriter.Write(string.Format("<th align={0}>{1}</th>", dir, HttpUtility.HtmlEncode(data.columnNames[ii])));

            reportWriter.Write("</tr>\n");

            //Write the Entry Information
            bool isAlt = true;
            // isAlt starts true and flips after each row, so rows 1, 3, 5 are plain and rows 2, 4
            // get the Alt shading.
            foreach (var result in data.result)
            {
                if (!isAlt)
                    reportWriter.Write("<tr class=Alt>");
                else
                    reportWriter.Write("<tr>");

                for (int jj = 0; jj < data.columnNames.Length; jj++)
                {
                    // The value is encoded first. A null or empty result becomes a non-breaking
                    // space so the cell still renders with its borders.
                    string value = HttpUtility.HtmlEncode(result[jj]);
                    if (string.IsNullOrEmpty(value))
                        value = "&nbsp;";

                    // The cell format string gets the encoded value as {0}, and as {1} a
                    // right-align style for numeric columns or an empty string.
                    reportWriter.Write(string.Format(tableCellFormatter, value, data.isNumeric[jj] ? "style=\"text-align:right\"" : ""));
                }
                reportWriter.Write("</tr>\n");
                isAlt = !isAlt;
            }
            reportWriter.Write("</table>");

            // The localized legend caption follows a line break under the data table.
            reportWriter.Write("<br>{0}", StringTable.GetString("LEGEND"));

            reportWriter.Write("<table>");
            // Each column name is tried first as an entry-right abbreviation, then as an
            // integration-right abbreviation. Only columns that match get a legend row, showing
            // the abbreviation and its display name.
            foreach (var columnName in data.columnNames)
            {
                var primaryEntryAccessRight = EntryRights.None;
                IntegrationAccessRight primaryIntegrationAccessRight = null;

                string displayName = "";

                primaryEntryAccessRight = AccessRightsHelpers.LookupEntryAccessRightAbbreviation(columnName);
                if (primaryEntryAccessRight != EntryRights.None)
                {
                    displayName = AccessRightsHelpers.GetEntryAccessRightDisplayName(primaryEntryAccessRight);
                }
                else
                {
                    primaryIntegrationAccessRight = AccessRightsHelpers.LookupIntegrationAccessRightAbbreviation(columnName);
                    if (primaryIntegrationAccessRight != null)
                    {
                        displayName = AccessRightsHelpers.GetIntegrationAccessRightDisplayName(primaryIntegrationAccessRight.EnumVal);
                    }
                }

                if (primaryEntryAccessRight != EntryRights.None || primaryIntegrationAccessRight != null)
                {
                    reportWriter.Write("<tr>");
                    reportWriter.Write("<td align={0}>{1}</td>", dir, columnName);
                    reportWriter.Write("<td align={0}>{1}</td>", dir, HttpUtility.HtmlEncode(displayName));
                    reportWriter.Write("</tr>\n");
                }
            }
            reportWriter.Write("</table>");
        }

        /// <summary>
        /// For each entry, writes one formatted line per column, with {0} as the encoded column
        /// name and {1} as the encoded value. A line break follows each entry.
        /// </summary>
        private static void RenderToHtmlList(EntryRightsAuditDatum data, TextWriter reportWriter, string listingRowFormatter)
        {
            reportWriter.Write(string.Format("<h3>{0}</h3>", HttpUtility.HtmlEncode(data.reportTitle)));
            reportWriter.Write(string.Format("<h4>{0}</h4>", HttpUtility.HtmlEncode(data.reportSubtitle)));

            foreach (var result in data.result)
            {
                for (int jj = 0; jj < data.columnNames.Length; jj++)
                {
                    reportWriter.Write(string.Format(listingRowFormatter, HttpUtility.HtmlEncode(data.columnNames[jj]), HttpUtility.HtmlEncode(result[jj])));
                }
                reportWriter.Write("<br />\n");
            }
        }

        /// <summary>
        /// Each entry's markup comes entirely from the delegate. It receives the column names as
        /// they are and the values already HTML-encoded, and no line break is added between
        /// entries.
        /// </summary>
        private static void RenderToHtmlList(EntryRightsAuditDatum data, TextWriter reportWriter, ReportListRowFormatter listingRowFormatFunc)
        {
            reportWriter.Write(string.Format("<h3>{0}</h3>", HttpUtility.HtmlEncode(data.reportTitle)));
            reportWriter.Write(string.Format("<h4>{0}</h4>", HttpUtility.HtmlEncode(data.reportSubtitle)));

            foreach (var result in data.result)
            {
                var encoded = result.Select(HttpUtility.HtmlEncode).ToArray();
                reportWriter.Write(listingRowFormatFunc(data.columnNames, encoded));
            }
        }

        /// <summary>
        /// Returns "" for null or empty input. A value containing a comma or a double quote is
        /// wrapped in quotes with inner quotes doubled, e.g. He said "hi" becomes "He said ""hi""".
        /// </summary>
        private static string EscapeString(string columnString)
        {
            if (String.IsNullOrEmpty(columnString))
                return "";

            if (columnString.Contains(",") || columnString.Contains("\""))
                columnString = "\"" + columnString.Replace("\"", "\"\"") + "\"";

            return columnString;
        }

        /// <summary>
        /// Same as EscapeString, but also quotes a value that contains the given separator.
        /// </summary>
        private static string EscapeString(string columnString, string separator)
        {
            // With a ";" separator, "a;b" becomes "a;b" wrapped in quotes. Values without the
            // separator still go through the comma and quote rule below, so a comma is quoted even
            // when it is not the separator.
            if (!String.IsNullOrEmpty(columnString) && !String.IsNullOrEmpty(separator) && columnString.Contains(separator))
                return "\"" + columnString.Replace("\"", "\"\"") + "\"";

            return EscapeString(columnString);
        }
    }
}
