// Stand-in for the OpenXmlPowerTools library: writes a workbook definition as an .xlsx file, through the Open XML SDK.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace OpenXmlPowerTools
{
    public static class SpreadsheetWriter
    {
        /// <summary>
        /// Writes the workbook to fileName. Strings are inline strings; numbers, booleans and dates
        /// (as OLE automation dates) are typed by CellDataType or by the value's type; bold and
        /// alignment come from a small style sheet.
        /// </summary>
        public static void Write(string fileName, WorkbookDfn workbook)
        {
            using (SpreadsheetDocument document = SpreadsheetDocument.Create(fileName, SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart workbookPart = document.AddWorkbookPart();
                workbookPart.Workbook = new Workbook();
                WorkbookStylesPart styles = workbookPart.AddNewPart<WorkbookStylesPart>();
                styles.Stylesheet = Styles();
                Sheets sheets = workbookPart.Workbook.AppendChild(new Sheets());
                uint sheetId = 1;
                foreach (WorksheetDfn worksheet in workbook.Worksheets ?? Enumerable.Empty<WorksheetDfn>())
                {
                    WorksheetPart part = workbookPart.AddNewPart<WorksheetPart>();
                    var data = new SheetData();
                    uint rowIndex = 1;
                    if (worksheet.ColumnHeadings != null)
                        data.AppendChild(MakeRow(rowIndex++, worksheet.ColumnHeadings));
                    foreach (RowDfn row in worksheet.Rows ?? Enumerable.Empty<RowDfn>())
                        data.AppendChild(MakeRow(rowIndex++, row.Cells ?? Enumerable.Empty<CellDfn>()));
                    part.Worksheet = new Worksheet(data);
                    sheets.AppendChild(new Sheet { Id = workbookPart.GetIdOfPart(part), SheetId = sheetId, Name = worksheet.Name ?? ("Sheet" + sheetId) });
                    sheetId++;
                }
                workbookPart.Workbook.Save();
            }
        }

        private static Row MakeRow(uint rowIndex, IEnumerable<CellDfn> cells)
        {
            var row = new Row { RowIndex = rowIndex };
            int column = 0;
            foreach (CellDfn cell in cells)
            {
                var result = new Cell { CellReference = ColumnName(column++) + rowIndex };
                object value = cell.Value;
                CellDataType type = cell.CellDataType ?? (value is bool ? CellDataType.Boolean : value is DateTime ? CellDataType.Date
                    : value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long || value is ulong
                      || value is float || value is double || value is decimal ? CellDataType.Number : CellDataType.String);
                if (value == null)
                {
                }
                else if (type == CellDataType.Number)
                {
                    result.DataType = CellValues.Number;
                    result.CellValue = new CellValue(Convert.ToDouble(value, CultureInfo.CurrentCulture).ToString("R", CultureInfo.InvariantCulture));
                }
                else if (type == CellDataType.Boolean)
                {
                    result.DataType = CellValues.Boolean;
                    result.CellValue = new CellValue(Convert.ToBoolean(value, CultureInfo.CurrentCulture) ? "1" : "0");
                }
                else if (type == CellDataType.Date)
                {
                    result.CellValue = new CellValue(Convert.ToDateTime(value, CultureInfo.CurrentCulture).ToOADate().ToString("R", CultureInfo.InvariantCulture));
                }
                else
                {
                    result.DataType = CellValues.InlineString;
                    result.InlineString = new InlineString(new Text(Convert.ToString(value, CultureInfo.CurrentCulture)) { Space = SpaceProcessingModeValues.Preserve });
                }
                result.StyleIndex = StyleOf(cell, type);
                row.AppendChild(result);
            }
            return row;
        }

        /// <summary>Style 0 plain, 1 bold, 2 left, 3 bold left, 4 date, 5 center, 6 right.</summary>
        private static uint StyleOf(CellDfn cell, CellDataType type)
        {
            if (type == CellDataType.Date)
                return 4;
            bool bold = cell.Bold == true;
            switch (cell.HorizontalCellAlignment)
            {
                case HorizontalCellAlignment.Left: return bold ? 3u : 2u;
                case HorizontalCellAlignment.Center: return 5;
                case HorizontalCellAlignment.Right: return 6;
                default: return bold ? 1u : 0u;
            }
        }

        private static Stylesheet Styles()
        {
            CellFormat Format(uint font, HorizontalAlignmentValues? alignment, uint numberFormat)
            {
                var format = new CellFormat { FontId = font, FillId = 0, BorderId = 0, NumberFormatId = numberFormat, ApplyFont = font != 0, ApplyNumberFormat = numberFormat != 0 };
                if (alignment.HasValue)
                {
                    format.ApplyAlignment = true;
                    format.Alignment = new Alignment { Horizontal = alignment.Value };
                }
                return format;
            }
            return new Stylesheet(
                new Fonts(new Font(), new Font(new Bold())),
                new Fills(new Fill(new PatternFill { PatternType = PatternValues.None }), new Fill(new PatternFill { PatternType = PatternValues.Gray125 })),
                new Borders(new Border()),
                new CellFormats(Format(0, null, 0), Format(1, null, 0), Format(0, HorizontalAlignmentValues.Left, 0), Format(1, HorizontalAlignmentValues.Left, 0),
                    Format(0, null, 22), Format(0, HorizontalAlignmentValues.Center, 0), Format(0, HorizontalAlignmentValues.Right, 0)));
        }

        private static string ColumnName(int index)
        {
            string name = "";
            for (index++; index > 0; index = (index - 1) / 26)
                name = (char)('A' + (index - 1) % 26) + name;
            return name;
        }
    }
}
