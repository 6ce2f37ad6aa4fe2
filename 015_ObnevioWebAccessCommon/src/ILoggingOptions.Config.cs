namespace Obnevio.WebAccess.Common
{
    public partial interface ILoggingOptions
    {
        /// <summary>
        /// Gets or sets the folder of the web app's own trace
        /// </summary>
        string WATracePath { get; set; }
        /// <summary>
        /// enables/disables the web app's own trace
        /// </summary>
        bool WATracingEnabled { get; set; }
    }
}
