/*
 * Adapts the app's logging to the WOPI library through one shared instance.
 */
using System;
using Obnevio.Integration.Wopi;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common.Wopi
{
    internal class WopiLogger: IWopiLogger
    {
        private static WopiLogger s_wopiLogger = new WopiLogger();

        public WopiLogger()
        { }

        public static WopiLogger Instance
        { get { return s_wopiLogger; } }

        /// <summary>
        /// Logs nothing itself and returns the exception as standardized by ErrorHandler.
        /// </summary>
        public Exception LogException(Exception ex)
        {
            return ErrorHandler.Standardize(ex);
        }

        public void LogMessage(string message)
        {
            Logger.LogMessage(Logger.LogLevel.Debug, message);
        }
    }
}
