using System;
using System.Threading;
using Obnevio.OfficePlugin.Base.Utility;

namespace Obnevio.OfficePlugin
{
    /// <summary>
    /// Asks its host to bring its menus and ribbon up to date every few seconds (MonitorInterval).
    /// </summary>
    public sealed class UIMonitor : IDisposable
    {
        private readonly IUIMonitorHost host;
        private Timer timer;
        private int busy;

        public UIMonitor(IUIMonitorHost host)
        {
            this.host = host;
            var interval = TimeSpan.FromSeconds(OPSettings.MonitorInterval);
            timer = new Timer(Tick, null, interval, interval);
        }

        private void Tick(object state)
        {
            // A slow update is not stacked with the next one.
            if (Interlocked.Exchange(ref busy, 1) == 1)
                return;
            try
            {
                host.UpdateUI();
            }
            catch (Exception ex)
            {
                EventLogger.TraceDebug(ex);
            }
            finally
            {
                Interlocked.Exchange(ref busy, 0);
            }
        }

        public void Dispose()
        {
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
        }
    }
}
