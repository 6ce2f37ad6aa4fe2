using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Extensibility;
using Microsoft.Office.Core;
using Obnevio.OfficePlugin;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Obnevio.Tests.OutlookAddIn
{
    public class OutlookAddInTests
    {
        /// <summary>Lines the add-in logs while the test runs.</summary>
        private sealed class LogListener : TraceListener
        {
            public readonly List<string> Lines = new List<string>();
            public override void Write(string message) { lock (Lines) Lines.Add(message); }
            public override void WriteLine(string message) { lock (Lines) Lines.Add(message); }
        }

        /// <summary>
        /// Office's part: loads the add-in, starts it, and picks "Save to Obnevio" in the
        /// explorer's Obnevio menu with no item selected.
        /// </summary>
        [Fact]
        public void SaveToObnevioWithNothingSelectedIsReported()
        {
            var log = new LogListener();
            Trace.Listeners.Add(log);
            var outlook = new Outlook.Application();
            var addIn = new SaveToLFOutlook();
            Array custom = new object[0];
            try
            {
                addIn.OnConnection(outlook, ext_ConnectMode.ext_cm_External, null, ref custom);
                addIn.OnStartupComplete(ref custom);

                CommandBar menuBar = outlook.ActiveExplorer().CommandBars["Menu Bar"];
                var obnevioMenu = (CommandBarPopup)menuBar.Controls[1];
                var saveToObnevio = obnevioMenu.Controls.OfType<CommandBarButton>().Single(b => b.Tag == "LfOutlook2007lugin_SaveToLF");
                saveToObnevio.Execute();

                lock (log.Lines)
                {
                    Assert.Contains(log.Lines, line => line.Contains("[Information]") && line.Contains("No e-mail is selected."));
                    Assert.DoesNotContain(log.Lines, line => line.Contains("[Error]"));
                }
            }
            finally
            {
                addIn.OnBeginShutdown(ref custom);
                addIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
                Trace.Listeners.Remove(log);
            }
        }
    }
}
