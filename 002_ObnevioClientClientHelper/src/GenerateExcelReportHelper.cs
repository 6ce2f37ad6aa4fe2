/*
 * Writes one batch of rows from the string option map into an Excel worksheet using ClosedXML,
 * reporting Running and Done states through UpdateStatus. A run with StartIndex 0 creates a new
 * workbook with a bold header row. Later runs reopen the file at FilePath and add further rows, so
 * a batch starting at zero must come first. Errors are logged and passed to SetError, and the
 * options are cleared after every run.
 */
using ClosedXML.Excel;
using System;
using System.Collections.Generic;

namespace Obnevio.Client.ClientHelper
{
    class GenerateExcelReportHelper : WorkerOperation
    {
        public GenerateExcelReportHelper(string operationId)
            : base(operationId)
        {
        }

        public override void DoWork()
        {
            XLWorkbook workbook = null;
            IXLWorksheet worksheet = null;


            try
            {
                var msg = new Dictionary<string, string>();
                msg["MessageType"] = "State";
                msg["State"] = "Running";
                UpdateStatus(msg);

                // The counts arrive as strings; a missing key or a non-numeric value throws and
                // ends up in the catch below.
                int HeaderCount = int.Parse(m_options["ColCount"]);
                int rowCount = int.Parse(m_options["RowCount"]);
                int startIndex = int.Parse(m_options["StartIndex"]);
                string worksheetName = m_options["WorksheetName"];

                if (startIndex == 0)
                {
                    workbook = new XLWorkbook();
                    worksheet = workbook.Worksheets.Add(worksheetName);

                    // Write headers
                    for (int i = 0; i < HeaderCount; i++)
                    {
                        string headerText = m_options["Header" + i];
                        worksheet.Cell(1, i + 1).Value = headerText;
                        worksheet.Cell(1, i + 1).Style.Font.Bold = true;
                    }
                }
                else
                {
                    workbook = new XLWorkbook(m_options["FilePath"]);
                    worksheet = workbook.Worksheets.Worksheet(worksheetName);
                }

                // Option row r goes to sheet row r + 2, because row 1 holds the headers and Excel
                // rows start at 1. For example, StartIndex 50 with RowCount 25 writes option rows
                // 50 to 74 into sheet rows 52 to 76.
                for (int r = startIndex; r < rowCount + startIndex; r++)
                {
                    for (int i = 0; i < HeaderCount; i++)
                    {
                        // Each cell key is row_column plus a type suffix: i for an integer, dt for
                        // a date-time, s for text. The suffixes are tried in that order, and a
                        // cell with none of them stays empty.
                        string key = r + "_" + i;
                        string cellValue = "";
                        if (m_options.TryGetValue(key + "i", out cellValue))
                            worksheet.Cell(r + 2, i + 1).Value = int.Parse(cellValue);
                        else if (m_options.TryGetValue(key + "dt", out cellValue))
                        {
                            // A date-time must be six dash-separated numbers in year, month, day,
                            // hour, minute, second order; any other count of parts throws.
                            string[] dtParts = cellValue.Split('-');
                            if (dtParts.Length != 6)
                                throw new Exception("Invalid datetime " + cellValue);
                            worksheet.Cell(r + 2, i + 1).Value  = new DateTime(int.Parse(dtParts[0]), int.Parse(dtParts[1]), int.Parse(dtParts[2]),
                                            int.Parse(dtParts[3]), int.Parse(dtParts[4]), int.Parse(dtParts[5]));
                        }
                        else if (m_options.TryGetValue(key + "s", out cellValue))
                            worksheet.Cell(r + 2, i + 1).SetValue(cellValue);
                    }
                    // Cancellation is checked only after a whole row is written. It still falls
                    // through to save the rows written so far and report Done.
                    if (m_cancel)
                        break;
                }

                worksheet.Columns().AdjustToContents(10, 100);
                workbook.SaveAs(m_options["FilePath"]);
                msg["MessageType"] = "State";
                msg["State"] = "Done";
                UpdateStatus(msg);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, Logger.LogLevel.Informational);
                SetError(ex);
            }
            finally
            {
                // Disposing in finally releases the workbook on both the success and the error
                // path.
                if (workbook != null) workbook.Dispose();
            }
            // Clear options
            m_options.Clear();
        }
    }
}
