using System;
using System.IO;
using System.Linq;
using Extensibility;
using Obnevio.OfficePlugin;
using Obnevio.Tests.OutlookAddIn;
using Obnevio.Tests.Support;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Obnevio.Tests.ExcelAddIn
{
    /// <summary>
    /// Excel's job against the served site, as the README's example does it: a workbook is open
    /// and "Save as New Document" is pressed. The add-in signs in to the Office add-in service
    /// with the settings' sharing key; no web session can be shared (a sign-in to the web app
    /// ends at the licence refusal), so the service refuses and the add-in reports it.
    /// </summary>
    [Collection("Office add-ins on the served site")]
    public class ExcelAddInJobTests
    {
        private readonly ServedWebAccessSite m_site;

        public ExcelAddInJobTests(ServedWebAccessSite site)
        {
            m_site = site;
        }

        [Fact]
        public void SavingTheWorkbookAsANewDocumentAsksTheServiceToSignIn()
        {
            string workbook = Path.Combine(Path.GetTempPath(), "Budget-" + Guid.NewGuid().ToString("N") + ".xlsx");
            File.WriteAllBytes(workbook, new byte[] { 0x50, 0x4B, 0x05, 0x06, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 });
            using (var host = new AddInHost(m_site))
            {
                var excel = new Excel.Application();
                var addIn = new ExcelSaveToObnevio();
                Array custom = new object[0];
                addIn.OnConnection(excel, ext_ConnectMode.ext_cm_External, null, ref custom);
                addIn.OnStartupComplete(ref custom);
                try
                {
                    excel.Workbooks.Open(workbook, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
                    Type control = typeof(ExcelSaveToObnevio).Assembly.GetType("Microsoft.Office.Core.IRibbonControl");
                    addIn.Action(Microsoft.Office.Core.RibbonControl.For("saveToLFButton", control));

                    string[] lines = host.Lines;
                    Assert.Contains(lines, l => l.Contains("[Error]") && l.Contains("OPServiceException: INVALID_CONNECTION") && l.Contains("HandleSaveToLF"));
                }
                finally
                {
                    addIn.OnBeginShutdown(ref custom);
                    addIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
                    File.Delete(workbook);
                }
            }
        }
    }
}
