// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): the open workbooks.
namespace Microsoft.Office.Interop.Excel
{
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;

    public class Workbooks : IEnumerable
    {
        private readonly Application application;
        private readonly List<Workbook> workbooks = new List<Workbook>();
        private int untitled;

        internal Workbooks(Application application)
        {
            this.application = application;
        }

        public int Count { get { return workbooks.Count; } }

        /// <summary>
        /// A new, never saved workbook ("Book1", ...).
        /// </summary>
        public Workbook Add(object Template = null)
        {
            var workbook = new Workbook(application, "Book" + (++untitled), new byte[0], false);
            workbooks.Add(workbook);
            workbook.Activate();
            return workbook;
        }

        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password, object WriteResPassword,
            object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable, object Notify, object Converter,
            object AddToMru, object Local, object CorruptLoad)
        {
            var fullName = Path.GetFullPath(Filename);
            var readOnly = (ReadOnly is bool && (bool)ReadOnly) || (File.GetAttributes(fullName) & FileAttributes.ReadOnly) != 0;
            var workbook = new Workbook(application, fullName, File.ReadAllBytes(fullName), readOnly);
            workbooks.Add(workbook);
            application.RaiseWorkbookOpen(workbook);
            workbook.Activate();
            return workbook;
        }

        public void Close()
        {
            foreach (var workbook in workbooks.ToArray())
                workbook.Close();
        }

        internal void Remove(Workbook workbook)
        {
            workbooks.Remove(workbook);
            application.Deactivate(workbook, workbooks.Count > 0 ? workbooks[workbooks.Count - 1] : null);
        }

        public IEnumerator GetEnumerator()
        {
            return workbooks.GetEnumerator();
        }
    }
}
