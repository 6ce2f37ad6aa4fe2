// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): a workbook; its cells are stood in for by the bytes of its file (Content).
namespace Microsoft.Office.Interop.Excel
{
    using System;
    using System.IO;

    public class Workbook : _Workbook
    {
        private byte[] content = new byte[0];

        internal Workbook(Application application, string fullName, byte[] content, bool readOnly)
        {
            Application = application;
            FullName = fullName;
            this.content = content;
            ReadOnly = readOnly;
            Saved = true;
            Window = new Window { Caption = Name };
        }

        public Application Application { get; private set; }
        public string FullName { get; private set; }
        public string Name { get { return Path.GetFileName(FullName); } }
        public bool Saved { get; set; }
        public bool ReadOnly { get; private set; }
        public Window Window { get; private set; }

        /// <summary>
        /// No document property store is kept here.
        /// </summary>
        public object CustomDocumentProperties { get { return null; } }

        /// <summary>
        /// What the user typed: setting it is an edit and clears Saved.
        /// </summary>
        public byte[] Content
        {
            get { return content; }
            set { content = value ?? new byte[0]; Saved = false; }
        }

        public void Activate()
        {
            Application.Activate(this);
        }

        public void Save()
        {
            if (!Application.RaiseBeforeSave(this, false))
                return;
            File.WriteAllBytes(FullName, content);
            Saved = true;
        }

        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended, object CreateBackup,
            XlSaveAsAccessMode AccessMode, object ConflictResolution, object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
        {
            if (!Application.RaiseBeforeSave(this, false))
                return;
            File.WriteAllBytes((string)Filename, content);
            FullName = (string)Filename;
            Window.Caption = Name;
            Saved = true;
        }

        /// <summary>
        /// There is no renderer in this stand-in.
        /// </summary>
        public void ExportAsFixedFormat(XlFixedFormatType Type, object Filename, object Quality, object IncludeDocProperties, object IgnorePrintAreas,
            object From, object To, object OpenAfterPublish, object FixedFormatExtClassPtr)
        {
            throw new NotSupportedException("The Excel stand-in cannot render a workbook.");
        }

        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            if (!Application.RaiseBeforeClose(this))
                return;
            if (SaveChanges is bool && (bool)SaveChanges)
                Save();
            Application.Workbooks.Remove(this);
        }
    }
}
