using System;


namespace Obnevio.WebAccess.Common.Scanning
{

    /// <summary>
    /// This is a simple stopwatch implementation (with a .Net Stopwatch class in 3.5)
    /// </summary>
    public sealed class ScanningStopWatch : IDisposable
    {
        private DateTime startTime;
        private TimeSpan duration = TimeSpan.Zero;
        private string message;

        internal ScanningStopWatch(string message)
        {
            this.message = message;
            this.startTime = DateTime.Now;
        }

        public void Stop()
        {
            duration = DateTime.Now - startTime;
        }

        public TimeSpan Duration
        {
            // Zero means the watch has not been stopped yet, so the time elapsed so far is
            // returned.
            get
            {
                if (duration == TimeSpan.Zero)
                {
                    return DateTime.Now - startTime;
                }
                else
                {
                    return duration;
                }
            }
        }

        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        /// <summary>
        /// Uses the stored duration, so an unstopped watch prints 0, for example "Load: 0".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: {1}", message, duration.TotalSeconds);
        }

        /// <summary>
        /// If the user does not call Stop(), this method will be used by ScanningDebug
        /// </summary>
        public void Dispose()
        {
            this.Stop();
        }
    }
}
