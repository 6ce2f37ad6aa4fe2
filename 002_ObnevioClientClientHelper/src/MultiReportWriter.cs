/*
 * Builds one downloadable file from one or more EntryRightsReport objects, in a format picked by
 * the format string: "text" writes a tab-separated file per report and zips them when there are
 * several, "excel" puts every report on its own sheet of one workbook, and "list" or "table"
 * append all reports to one HTML file. The constructor fixes the extension and MIME type, and for
 * HTML it creates the file and writes the header. Public RenderReport then adds content.
 * FinishReport picks the final path and download name, which the four properties return. Any other
 * format string leaves every field unset and writes nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Runtime.InteropServices;
using Ionic.Zip;
using System.IO;
using Obnevio.RepositoryAccess;
using System.Web;
using ClosedXML.Excel;
using System.Text.RegularExpressions;


namespace Obnevio.Client.ClientHelper
{
    public class MultiReportWriter
    {
        /// <summary>
        /// Temp files on disk. For text there is one per rendered report. For excel and HTML only
        /// index 0 is used: the workbook file or the single HTML file.
        /// </summary>
        List<string> m_reportFiles = new List<string>();
        /// <summary>
        /// For text this holds the unique download file names, kept index-aligned with
        /// m_reportFiles because both are added once per report. For excel it holds the untruncated
        /// report names, one per sheet, and FinishReport uses its count to choose the download
        /// name.
        /// </summary>
        List<string> m_reportNames = new List<string>();
        /// <summary>
        /// Set only by FinishReport; ReportPath and ReportName stay null until then.
        /// </summary>
        string m_finishedReportFile;
        string m_finishedFileName;
        string m_extension;
        string m_mimeType;
        Session m_session;
        /// <summary>
        /// Turns a report name into a base download file name; FinishReport passes null when
        /// several reports are combined into one file.
        /// </summary>
        FormatReportFileName m_formatFileName;
        string m_separator = "\t";
        /// <summary>
        /// List-mode row template: {0} is the encoded column name, {1} the encoded value. It is
        /// used only when no row delegate was given.
        /// </summary>
        string m_rowFormatter;
        /// <summary>
        /// When set, this takes the column names and the encoded values of a whole row and returns
        /// that row's HTML, in place of m_rowFormatter.
        /// </summary>
        ReportListRowFormatter m_rowFormatFunc;
        /// <summary>
        /// Table-cell template: {0} is the encoded text, {1} an optional attribute such as right
        /// alignment.
        /// </summary>
        string m_cellFormatter;
        string m_reportFormat;
        string m_tempFolder;
        /// <summary>
        /// Created on the first excel RenderReport call and reused, so later calls add sheets to
        /// the same workbook and save it again to the same path.
        /// </summary>
        XLWorkbook m_xlWorkbook;
        /// <summary>
        /// Case-insensitive, so names differing only in case still get a suffix. It holds sheet
        /// names in excel mode and download file names in text mode.
        /// </summary>
        HashSet<string> m_usedNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        bool m_rtl;
        /// <summary>
        /// Excel rejects longer sheet names, so names are cut to this length before any numeric
        /// suffix is added.
        /// </summary>
        const int MAX_WORKSHEET_NAME_LENGTH = 31;

        public MultiReportWriter(Session session, string reportFormat, FormatReportFileName formatter, ReportListRowFormatter rowFormatFunc, string tempFolder, bool rtl)
        {
            this.m_session = session;
            this.m_formatFileName = formatter;
            this.m_tempFolder = tempFolder;
            this.m_rtl = rtl;

            m_rowFormatter = "<span class=\"CHClass\">{0}:</span><span class=\"CDClass\"> {1}</span><br />\n";
            m_rowFormatFunc = rowFormatFunc;
            m_cellFormatter = "<td {1}>{0}</td>";

            this.m_reportFormat = reportFormat;

            switch (this.m_reportFormat)
            {
                case "text":
                    this.m_extension = "csv";
                    this.m_mimeType = "text/csv";
                    break;
                case "excel":
                    this.m_extension = "xlsx";
                    this.m_mimeType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                    break;
                case "list":
                case "table":
                    this.m_extension = "html";
                    this.m_mimeType = "text/html";

                    // The HTML file is created here with its header, so later RenderReport and
                    // FinishReport calls only open it in append mode.
                    string reportFile = GetReportFilePath();
                    this.m_reportFiles.Add(reportFile);

                    using (TextWriter reportWriter = new StreamWriter(reportFile))
                    {
                        WriteHtmlHeader(reportWriter);
                    }
                    break;
                default:
                    break;
            }
        }


        private string GetReportFilePath()
        {
            // Uses the current m_extension, which is why FinishReport switches it to "zip" before
            // asking for the archive path.
            return Path.Combine(m_tempFolder, string.Format("report_{0}.{1}", Guid.NewGuid().ToString(), m_extension));
        }

        /// <summary>
        /// Creates a Valid Excel 2010 worksheet name
        /// </summary>
        private static string SanitizeExcelSheetName(string sheetName)
        {
            // See if the sheet name is empty.
            if (string.IsNullOrEmpty(sheetName))
            {
                // Null or empty names come back unchanged.
                return sheetName;
            }

            // Make a valid worksheet name.
            Regex sheetNameRegex = new Regex(@"[\[\]:\\\/\*\?]");
            // Each of [ ] : \ / * ? becomes one underscore, so the length is unchanged and an
            // earlier cut to 31 characters still holds.
            return sheetNameRegex.Replace(sheetName, @"_");
        }

        /// <summary>
        /// Polled only by excel rendering, before each sheet, between rows and before saving.
        /// </summary>
        public delegate bool IsCanceled();

        /// <summary>
        /// In excel mode all reports go into one workbook saved to a single file, and a cancel
        /// means this call does not write the file. The other modes render each report on its own and never
        /// call checkCanceled.
        /// </summary>
        public void RenderReport(IEnumerable<EntryRightsReport> reports, IsCanceled checkCanceled)
        {

            if (this.m_reportFormat == "excel")
            {
                if (this.m_xlWorkbook == null)
                {
                    // The path is added once as index 0, before any sheet exists. If nothing is
                    // saved, FinishReport still points at this path.
                    this.m_reportFiles.Add(GetReportFilePath());
                    this.m_xlWorkbook = new XLWorkbook();
                }
                string reportFile = this.m_reportFiles[0];
                XLWorkbook xlWorkbook = this.m_xlWorkbook;

                foreach (EntryRightsReport data in reports)
                {
                    // Cancellation is checked before each sheet, after each sheet's rows, and once
                    // more before saving. A cancel at any point skips SaveAs, so this call's sheets
                    // are not written to the file.
                    if (checkCanceled.Invoke())
                    {
                        break;
                    }

                    string reportName = data.reportName;

                    // For example, a 40-character name keeps its first 31 characters.
                    string sheetName = reportName.Substring(0, Math.Min(reportName.Length, MAX_WORKSHEET_NAME_LENGTH));

                    sheetName = SanitizeExcelSheetName(sheetName);

                    // On a clash the name is rebuilt from the full report name plus a counter.
                    // "Rights" becomes "Rights2", then "Rights3". For a 31-character name and
                    // counter "2", 31 + 1 > 31, so the first 30 characters plus "2" are used.
                    int counter = 2;
                    while (m_usedNames.Contains(sheetName))
                    {
                        string counterStr = counter.ToString();

                        if ((reportName.Length + counterStr.Length) > MAX_WORKSHEET_NAME_LENGTH)
                            sheetName = reportName.Substring(0, MAX_WORKSHEET_NAME_LENGTH - counterStr.Length) + counterStr;
                        else
                            sheetName = reportName + counterStr;

                        sheetName = SanitizeExcelSheetName(sheetName);
                        counter++;
                    }
                    
                    // Recorded before the sheet is rendered, so a sheet cut short by a cancel
                    // still counts toward the report total.
                    this.m_reportNames.Add(reportName);
                    this.m_usedNames.Add(sheetName);

                    IXLWorksheet xlWorksheet = xlWorkbook.Worksheets.Add(sheetName);
                    // May stop partway through the rows when checkCanceled turns true. The check
                    // below then leaves the loop before the columns are sized.
                    RenderToExcel(data, xlWorksheet, checkCanceled);

                    if (checkCanceled.Invoke())
                    {
                        break;
                    }

                    xlWorksheet.Columns().AdjustToContents(10,100);
                }
                // Saving needs no cancel and at least one sheet. An empty report sequence on the
                // first call writes no file, although its path was already recorded.
                if (!checkCanceled.Invoke() && xlWorkbook.Worksheets.Count > 0)
                {
                    xlWorkbook.SaveAs(reportFile);
                }
            }
            else
            {
                // Non-excel formats render each report under its own name and ignore
                // checkCanceled.
                foreach (EntryRightsReport data in reports)
                {
                    RenderReport(data, data.reportName);
                }
            }
        }

        /// <summary>
        /// Replaces every character from Path.GetInvalidFileNameChars with an underscore, one for
        /// one; for example "A/B" becomes "A_B".
        /// </summary>
        private static string SanitizeReportName(string name)
        {
            StringBuilder sanitizedName = new StringBuilder();
            char[] invalid = System.IO.Path.GetInvalidFileNameChars();

            foreach (var c in name)
            {
                if (invalid.Contains(c))
                    sanitizedName.Append('_');
                else
                    sanitizedName.Append(c);
            }

            return sanitizedName.ToString();
        }

        /// <summary>
        /// Dispatches a single report by format. Text gets its own file, list and table append to
        /// the shared HTML file, and excel is handled only by the public overload.
        /// </summary>
        private void RenderReport(EntryRightsReport data, string reportName)
        {
            switch (this.m_reportFormat)
            {
                case "text":
                    {
                        string reportFile = GetReportFilePath();
                        // Each text report is written as UTF-16 (Encoding.Unicode) into a fresh
                        // file.
                        using (TextWriter reportWriter = new StreamWriter(reportFile, false, Encoding.Unicode))
                        {
                            RenderToText(data, reportWriter, m_separator);
                        }
                        this.m_reportFiles.Add(reportFile);

                        // Fix the report name so that we can write it to disk.
                        reportName = SanitizeReportName(reportName);
                        // There can be duplicate report names (we can have a list with multiple sheets with the same name).  So check
                        // for duplicates and append a number at the end so that our report names are unique.  Worse case, there
                        // won't be enough, in which case our final step will handle it and not throw an exception.
                        string baseFileName = m_formatFileName.Invoke(reportName);
                        // A repeat gives "Base (2).csv", then "Base (3).csv", and so on, counting
                        // from 2 per file.
                        string fileName = String.Format("{0}.{1}", baseFileName, this.m_extension);
                        int fileNameCounter = 2;
                        while (m_usedNames.Contains(fileName))
                        {
                            fileName = String.Format("{0} ({1}).{2}", baseFileName, fileNameCounter, this.m_extension);
                            fileNameCounter++;
                        }

                        // Stored with its extension; FinishReport strips it for a single file and
                        // keeps it as the entry name inside a zip.
                        this.m_reportNames.Add(fileName);
                        this.m_usedNames.Add(fileName);
                    }
                    break;
                case "excel":
                    // Excel reports must go through the public RenderReport, which builds the
                    // shared workbook.
                    throw new ArgumentException();
                case "list":
                    {
                        // Index 0 is the HTML file the constructor created and headed.
                        string reportFile = this.m_reportFiles[0];
                        using (TextWriter reportWriter = new StreamWriter(reportFile, true))
                        {
                            // The caller's row delegate takes precedence over the built-in span
                            // template.
                            if (this.m_rowFormatFunc != null)
                                RenderToHtmlList(data, reportWriter, this.m_rowFormatFunc);
                            else
                                RenderToHtmlList(data, reportWriter, this.m_rowFormatter);
                        }
                    }
                    break;
                case "table":
                    {
                        string reportFile = this.m_reportFiles[0];
                        using (TextWriter reportWriter = new StreamWriter(reportFile, true))
                        {
                            // m_rtl flips the header alignment inside the table as well as the
                            // body direction set by the header.
                            RenderToHtmlTable(data, reportWriter, this.m_cellFormatter, this.m_rtl);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Must follow the last RenderReport call. In HTML modes the footer is appended each time
        /// this runs, and in text mode it builds the zip from the files present now.
        /// </summary>
        public void FinishReport()
        {
            switch (this.m_reportFormat)
            {
                case "text":
                    // Several text files are zipped. The extension and MIME type switch to zip
                    // first, so the new path ends in .zip and Extension reports "zip".
                    if (this.m_reportFiles.Count > 1)
                    {
                        this.m_extension = "zip";
                        this.m_mimeType = "application/zip";
                        string newFile = GetReportFilePath();
                        using (ZipFile zip = new ZipFile())
                        {
                            for (int i = 0; i < this.m_reportFiles.Count; i++)
                            {
                                // Each zip entry takes its name from the matching m_reportNames
                                // item, not from the GUID temp name.
                                zip.AddFile(this.m_reportFiles[i]).FileName = Path.GetFileName(this.m_reportNames[i]);
                            }
                            zip.Save(newFile);
                        }
                        this.m_finishedReportFile = newFile;
                        // A null argument asks the formatter for a name covering several reports.
                        this.m_finishedFileName = m_formatFileName.Invoke(null);
                    }
                    else if (this.m_reportFiles.Count > 0)
                    {
                        // With exactly one text file it is handed back as is. Its download name
                        // drops the ".csv" added in RenderReport, since the extension is reported
                        // on its own. With no files the results stay null.
                        this.m_finishedReportFile = this.m_reportFiles[0];
                        this.m_finishedFileName = Path.ChangeExtension(this.m_reportNames[0], null);
                    }
                    break;
                case "excel":
                    // The sheet count is used, not the file count; the workbook is always the
                    // single file at index 0.
                    if (this.m_reportNames.Count > 1)
                    {
                        this.m_finishedReportFile = this.m_reportFiles[0];
                        this.m_finishedFileName = m_formatFileName.Invoke(null);
                    }
                    else if (this.m_reportNames.Count > 0)
                    {
                        this.m_finishedReportFile = this.m_reportFiles[0];
                        this.m_finishedFileName = m_formatFileName.Invoke(this.m_reportNames[0]);
                    }
                    break;
                case "list":
                case "table":
                    string reportFile = this.m_reportFiles[0];
                    using (TextWriter reportWriter = new StreamWriter(reportFile, true))
                    {
                        WriteHtmlFooter(reportWriter);
                    }
                    // HTML sets no download name, and clearing m_extension makes Extension return
                    // null, while MimeType stays text/html.
                    this.m_finishedReportFile = this.m_reportFiles[0];
                    this.m_extension = null;
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// These four results are set only by the constructor and FinishReport.
        /// </summary>
        public string ReportPath { get { return this.m_finishedReportFile; } }

        public string ReportName { get { return this.m_finishedFileName; } }

        public string Extension { get { return this.m_extension; } }

        public string MimeType { get { return this.m_mimeType; } }

        private void RenderToText(EntryRightsReport data, TextWriter reportWriter, string separator)
        {
            // Title and subtitle each take a line of their own above the header row.
            reportWriter.WriteLine(data.reportTitle);
            reportWriter.WriteLine(data.reportSubtitle);

            //headers
            for (int c = 0; c < data.columnNames.Count; c++)
            {
                if (c != 0)
                {
                    reportWriter.Write(separator);
                }
                string s = data.columnNames[c];
                reportWriter.Write(EscapeString(s));
            }
            // Rows end with a bare "\n", while the title lines above use WriteLine's platform
            // newline.
            reportWriter.Write("\n");

            //results
            foreach (ReportDatum[] series in data.reportRows)
            {
                for (int c = 0; c < data.columnNames.Count; c++)
                {
                    if (c != 0)
                    {
                        reportWriter.Write(separator);
                    }
                    // Cells are read by header index, so each row needs at least as many entries
                    // as columnNames; a null or empty value leaves an empty field between
                    // separators.
                    string s = series[c].strVal;
                    if (!string.IsNullOrEmpty(s))
                    {
                        // Line breaks are removed so that each record stays on one line of the
                        // file.
                        s = s.Replace("\r", "");
                        s = s.Replace("\n", "");
                        reportWriter.Write(EscapeString(s));
                    }
                }
                reportWriter.Write("\n");
            }
        }

        /// <summary>
        /// Format the document info as an Excel worksheet
        /// </summary>
        /// <param name="report"></param>
        /// <param name="worksheet"></param>
        /// <param name="checkCanceled"></param>
        private void RenderToExcel(EntryRightsReport report, IXLWorksheet worksheet, IsCanceled checkCanceled)
        {
            // The session locale converts stored DateTime values to the session's local time for
            // the sheet.
            var sessionLocale = m_session.GetSessionLocale();

            // Rows 1 to 3 hold the title, the subtitle and the bold column headers, so data starts
            // at row 4.
            worksheet.Cell(1, 1).Value = report.reportTitle; worksheet.Cell(1, 1).Style.Font.Bold = true;
            worksheet.Cell(2, 1).Value = report.reportSubtitle; worksheet.Cell(2, 1).Style.Font.Bold = true;
            for (int c = 0; c < report.columnNames.Count; c++)
            { worksheet.Cell(3, c + 1).Value = report.columnNames[c]; worksheet.Cell(3, c + 1).Style.Font.Bold = true; }

            for (int r = 0; r < report.reportRows.Count; r++)
            {
                // Checked once per data row, so a cancel leaves the rows already written in place.
                if (checkCanceled.Invoke())
                {
                    break;
                }

                ReportDatum[] series = report.reportRows[r];
                // Unlike the text and HTML writers, this loops over the row's own length, not the
                // header count.
                for (int c = 0; c < series.Length; c++)
                {
                    object valueToInsert = null;
                    if (series[c].rawVal != null)
                    {
                        if (series[c].rawVal is DateTime)
                        {
                            var rawDate = (DateTime)series[c].rawVal;
                            // DateTime values are written as real dates in local time, so Excel
                            // can sort and format them.
                            valueToInsert = sessionLocale.ToLocalTime(rawDate);
                        }
                        else if (series[c].rawVal is int ||
                            series[c].rawVal is Int32 ||
                            series[c].rawVal is double ||
                            series[c].rawVal is decimal)
                        {
                            // Numeric values keep their type so Excel stores them as numbers;
                            // every other type, and a null raw value, falls through to the string
                            // value below.
                            valueToInsert = series[c].rawVal;
                        }
                    }

                    if (valueToInsert == null)
                    {
                        // r = 0 lands on sheet row 1 + 3 + 0 = 4, just below the headers.
                        worksheet.Cell(1 + 3 + r, c + 1).SetValue(series[c].strVal);
                    }
                    else
                    {
                        worksheet.Cell(1 + 3 + r, c + 1).Value = valueToInsert;
                    }
                }
            }

        }

        void WriteHtmlHeader(TextWriter reportWriter)
        {
            // Defines the Alt row shading and the CHClass label style used by the table and list
            // renderers. The body's dir attribute follows m_rtl.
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
                        </head><body dir=""" +
                        (m_rtl ? "rtl" : "ltr") + @""">");
        }

        void WriteHtmlFooter(TextWriter reportWriter)
        {
            reportWriter.Write("</body>");
            reportWriter.Write("</html>");
        }

        static void RenderToHtmlTable(EntryRightsReport data, TextWriter reportWriter, string tableCellFormatter, bool rtl)
        {
            // Despite the variable's name, this is "right" for right-to-left reports and "left"
            // otherwise, and it is used only for header alignment.
            var rightalignStr = rtl ? "right" : "left";
            reportWriter.Write(string.Format("<h3>{0}</h3>", HttpUtility.HtmlEncode(data.reportTitle)));
            reportWriter.Write(string.Format("<h4>{0}</h4>", HttpUtility.HtmlEncode(data.reportSubtitle)));

            reportWriter.Write("<table cellpadding=3 cellspacing=0>");
            reportWriter.Write("<tr>"); //open row
            // Starts true, so the first data row is plain, the second gets the Alt shading, and so
            // on alternately.
            bool even = true;
            for (int c = 0; c < data.columnNames.Count; c++)
            {
                reportWriter.Write(string.Format("<th align={0}>{1}</th>",
                                                 rightalignStr,
                                                 HttpUtility.HtmlEncode(data.columnNames[c])));
            }
            reportWriter.Write("</tr>\n"); //close row
            //results

            foreach (ReportDatum[] series in data.reportRows)
            {
                if (!even)
                {
                    reportWriter.Write("<tr class=Alt>"); //open row
                }
                else
                {
                    reportWriter.Write("<tr>"); //open row
                }

                for (int c = 0; c < data.columnNames.Count; c++)
                {
                    // Empty cells become a non-breaking space so that the cell and its borders
                    // still render.
                    string s = HttpUtility.HtmlEncode(series[c].strVal);
                    if (string.IsNullOrEmpty(s))
                    {
                        s = "&nbsp;";
                    }
                    // A column flagged as numeric is right-aligned through the {1} slot of the
                    // cell template; without a columnIsNumeric list no cell gets an attribute.
                    reportWriter.Write(string.Format(tableCellFormatter, s, data.columnIsNumeric != null && data.columnIsNumeric[c] ? "style=\"text-align:right\"" : ""));
                }
                reportWriter.Write("</tr>\n"); //close row

                even = !even;
            }
            reportWriter.Write("</table>");
        }

        static void RenderToHtmlList(EntryRightsReport data, TextWriter reportWriter, string listingRowFormatter)
        {
            reportWriter.Write(string.Format("<h3>{0}</h3>", HttpUtility.HtmlEncode(data.reportTitle)));
            reportWriter.Write(string.Format("<h4>{0}</h4>", HttpUtility.HtmlEncode(data.reportSubtitle)));

            foreach (ReportDatum[] series in data.reportRows)
            {
                // Each column is written as its own label and value line from the template, and an
                // extra break after the row separates records.
                for (int c = 0; c < data.columnNames.Count; c++)
                {
                    reportWriter.Write(
                        string.Format(
                            listingRowFormatter,
                            HttpUtility.HtmlEncode(data.columnNames[c]),
                            HttpUtility.HtmlEncode(series[c].strVal)));
                }
                reportWriter.Write("<br />\n");
            }
        }

        static void RenderToHtmlList(EntryRightsReport data, TextWriter reportWriter, ReportListRowFormatter listingRowFormatFunc)
        {
            reportWriter.Write(string.Format("<h3>{0}</h3>", HttpUtility.HtmlEncode(data.reportTitle)));
            reportWriter.Write(string.Format("<h4>{0}</h4>", HttpUtility.HtmlEncode(data.reportSubtitle)));

            foreach (ReportDatum[] series in data.reportRows)
            {
                var listStr = new List<string>();
                foreach (ReportDatum column in series)
                {
                    // Only the values are HTML-encoded here; column names reach the delegate as
                    // they are, so the delegate must encode them.
                    listStr.Add(HttpUtility.HtmlEncode(column.strVal));
                }
                reportWriter.Write(listingRowFormatFunc.Invoke(data.columnNames.ToArray(), listStr.ToArray()));
            }
        }

        /// <summary>
        /// Applies CSV quoting: a field containing a comma or a quote is wrapped in quotes with
        /// inner quotes doubled, so a"b becomes "a""b". Null or empty gives "".
        /// </summary>
        static string EscapeString(string columnString)
        {
            if (string.IsNullOrEmpty(columnString))
            {
                return "";
            }
            //escape commas, quotes
            if (columnString.Contains(",") || columnString.Contains("\""))
            {
                columnString = "\"" + columnString.Replace("\"", "\"\"") + "\"";
            }
            return columnString;
        }
    }
}
