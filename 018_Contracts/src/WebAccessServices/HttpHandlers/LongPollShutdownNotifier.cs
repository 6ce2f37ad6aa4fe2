using System.Web.Hosting;
using System.Threading;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// Illustrates the use of an IRegisteredObject that allows background processing with ASP.NET registered properly to handle shutdown events.
    /// </summary>
    internal class LongPollShutdownNotifier : IRegisteredObject
   {
        /// <summary>
        /// Shared with the long-poll request; cancelling it ends that request's wait.
        /// </summary>
        private CancellationTokenSource tokenSource;

        public LongPollShutdownNotifier(CancellationTokenSource tokenSource)
        {
            this.tokenSource = tokenSource;
        }

        /// <summary>
        /// Tells the object it is time to stop background operations. 
        /// </summary>
        /// <param name="immediate">True if the object should stop immediately, or false if it can delay a few seconds to clean up.</param>
        /// <remarks>An object that calls Stop on this class must also call HostingEnvironment.UnregisterObject.</remarks>
        public void Stop(bool immediate)
        {
            // Unregisters first so the hosting environment will not call Stop again, then cancels
            // the token so waiting long-poll requests finish before shutdown completes. The
            // immediate flag is ignored.
            HostingEnvironment.UnregisterObject(this);
            tokenSource.Cancel();
        }
    }
}
