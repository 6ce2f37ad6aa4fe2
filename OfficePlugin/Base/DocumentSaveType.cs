using System.Collections.Generic;
using System.Linq;

namespace Obnevio.OfficePlugin.Base
{
    /// <summary>
    /// A file type a document can be saved as or opened from.
    /// </summary>
    public class DocumentSaveType
    {
        private static readonly Dictionary<string, string[]> Known = new Dictionary<string, string[]>(System.StringComparer.OrdinalIgnoreCase)
        {
            { ".xlsx", new[] { "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "Excel Workbook" } },
            { ".xltx", new[] { "application/vnd.openxmlformats-officedocument.spreadsheetml.template", "Excel Template" } },
            { ".xlsm", new[] { "application/vnd.ms-excel.sheet.macroEnabled.12", "Excel Macro-Enabled Workbook" } },
            { ".xltm", new[] { "application/vnd.ms-excel.template.macroEnabled.12", "Excel Macro-Enabled Template" } },
            { ".xls", new[] { "application/vnd.ms-excel", "Excel 97-2003 Workbook" } },
            { ".xlt", new[] { "application/vnd.ms-excel", "Excel 97-2003 Template" } },
            { ".csv", new[] { "text/csv", "CSV (Comma delimited)" } },
            { ".pdf", new[] { "application/pdf", "PDF" } },
            { ".msg", new[] { "application/vnd.ms-outlook", "Outlook Message" } },
        };

        public string Extension { get; set; }
        public string Application { get; set; }
        public string Description { get; set; }
        /// <summary>Saving as this type writes a copy and leaves the open document as it is.</summary>
        public bool MakeCopy { get; set; }

        public static DocumentSaveType GetFromExtension(string extension, bool makeCopy)
        {
            string[] known;
            Known.TryGetValue(extension, out known);
            return new DocumentSaveType
            {
                Extension = extension,
                Application = known != null ? known[0] : "application/octet-stream",
                Description = known != null ? known[1] : extension.TrimStart('.').ToUpperInvariant() + " File",
                MakeCopy = makeCopy,
            };
        }

        /// <summary>
        /// A file dialog filter: "Excel Workbook (*.xlsx)|*.xlsx|...".
        /// </summary>
        public static string Format(List<DocumentSaveType> types)
        {
            return string.Join("|", types.Select(t => string.Format("{0} (*{1})|*{1}", t.Description, t.Extension)));
        }
    }
}
