using System;
using System.IO;
using System.Linq;
using System.Text;
using Extensibility;
using Obnevio.OfficePlugin;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.OutlookAddIn;
using Obnevio.Tests.Support;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Obnevio.Tests.ExcelAddIn
{
    /// <summary>
    /// Excel's jobs against the hosted site, as the README's example does them, the add-in signed
    /// in behind the licence check: a workbook is open and the ribbon's buttons are pressed.
    /// </summary>
    [Collection("Office add-ins on the hosted site")]
    public class ExcelAddInJobTests
    {
        private readonly HostedWebAccessSite m_site;

        public ExcelAddInJobTests(HostedWebAccessSite site)
        {
            m_site = site;
        }

        /// <summary>Excel with the add-in started and a workbook open; presses the buttons in turn, each job's check (on the workbook and its repository path) after it.</summary>
        private void Press(params (string Button, Action<Excel.Workbook, string> Check)[] steps)
        {
            string workbook = Path.Combine(Path.GetTempPath(), "Budget-" + Guid.NewGuid().ToString("N") + ".xlsx");
            File.WriteAllText(workbook, "Q1 12");
            using (var host = new AddInHost(m_site))
            {
                var excel = new Excel.Application();
                var addIn = new ExcelSaveToObnevio();
                Array custom = new object[0];
                addIn.OnConnection(excel, ext_ConnectMode.ext_cm_External, null, ref custom);
                addIn.OnStartupComplete(ref custom);
                m_site.SignIn(addIn);
                try
                {
                    Excel.Workbook book = excel.Workbooks.Open(workbook, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
                    Type control = typeof(ExcelSaveToObnevio).Assembly.GetType("Microsoft.Office.Core.IRibbonControl");
                    foreach (var step in steps)
                    {
                        addIn.Action(Microsoft.Office.Core.RibbonControl.For(step.Button, control));
                        Assert.DoesNotContain(host.Lines, l => l.Contains("[Error]") && !l.Contains("Value must be a Com object"));
                        step.Check(book, "\\" + Path.GetFileNameWithoutExtension(workbook));
                    }
                }
                finally
                {
                    addIn.OnBeginShutdown(ref custom);
                    addIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
                    File.Delete(workbook);
                }
            }
        }

        private DocumentInfo Document(string path)
        {
            ISession session = m_site.RepositorySession();
            return Obnevio.RepositoryAccess.Document.GetDocumentInfo(Entry.GetEntryInfo(path, session).Id, session);
        }

        private string Content(string path)
        {
            string mimeType;
            using (var reader = new StreamReader(Document(path).ReadEdoc(out mimeType)))
                return reader.ReadToEnd();
        }

        /// <summary>"Save as New Document", then "Check Out", "Check In" and "Save as New Version" on that workbook, edited between.</summary>
        [Fact]
        public void TheWorkbookIsSavedCheckedOutCheckedInAndSavedAsANewVersion()
        {
            Press(("saveToLFButton", (book, path) =>
                {
                    Assert.Equal("Q1 12", Content(path));
                    book.Content = Encoding.ASCII.GetBytes("Q1 12, Q2 15");
                }),
                ("checkOutButton", (book, path) => Assert.True(Document(path).IsCheckedOut)),
                ("checkInButton", (book, path) =>
                {
                    Assert.False(Document(path).IsCheckedOut);
                    Assert.Equal("Q1 12, Q2 15", Content(path));
                    book.Content = Encoding.ASCII.GetBytes("Q1 12, Q2 15, Q3 9");
                }),
                ("saveAsNewVerMenuButton", (book, path) =>
                {
                    Assert.Equal(2, Document(path).GetVersionHistory().Count());
                    Assert.Equal("Q1 12, Q2 15, Q3 9", Content(path));
                }));
        }
    }
}
