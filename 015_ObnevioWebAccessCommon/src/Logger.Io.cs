namespace Obnevio.WebAccess.Common
{
    public partial class Logger
    {
        /// <summary>The folder of the event log files, which the helper processes write theirs to as well.</summary>
        public static string EventLogDirectory
        {
            get { return WAConfigHelper.GetConfiguration().LoggingOptions.EventLogDirectory; }
        }
    }
}
