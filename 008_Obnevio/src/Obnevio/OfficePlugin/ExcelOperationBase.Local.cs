using System.IO;
using Obnevio.OfficePlugin.Base.Utility;
using Obnevio.OfficePlugin.Common.Event;

namespace Obnevio.OfficePlugin
{
    /// <summary>
    /// The local copies ExcelOperationBase hands out: the workbook as a file of a given type, and
    /// its text (as comma-separated values).
    /// </summary>
    internal abstract partial class ExcelOperationBase
    {
        void TaskProvider_SaveAsLocalFile(object sender, SaveAsLocalFileEventArgs e)
        {
            var excelWorkBook = this.workBookCollection.GetExcelWorkbook(e.DocId);
            if (excelWorkBook == null)
            {
                return;
            }
            bool hasChanges;
            var path = this.SaveWorkbookLocally(excelWorkBook, Path.GetFileNameWithoutExtension(e.LocalPath), LongPath.GetExtension(e.LocalPath), out hasChanges);
            IOUtil.CopyFile(path, e.LocalPath, false);
        }

        void ExtractText(Microsoft.Office.Interop.Excel.Workbook workBook, string textDestination)
        {
            bool hasChanges;
            var path = this.SaveWorkbookLocally(workBook, null, ".csv", out hasChanges);
            IOUtil.CopyFile(path, textDestination, false);
        }
    }
}
