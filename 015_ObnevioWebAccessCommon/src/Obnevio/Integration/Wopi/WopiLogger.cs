/*
 * Wraps an optional IWopiLogger sink so that callers can log without checking for null. Each
 * message is tagged with the request's X-WOPI-CorrelationId header, or "UNKNOWN" when there is no
 * request, the header is empty, or reading it throws. LogException hands the exception to the sink
 * and returns its result, or null when no sink is configured.
 */
using System;
using System.Web;

namespace Obnevio.Integration.Wopi
{
    class WopiLogger
    {
        IWopiLogger m_logger { get; set; }
        internal WopiLogger(IWopiLogger logger)
        {
            m_logger = logger;
        }

        internal void LogMessage(HttpRequest request, string message)
        {
            if (m_logger != null)
            {
                string correlationId = null;
                // Header access is guarded so that a failing request never stops the message from
                // being logged.
                try
                {
                    if (request != null)
                    {
                        correlationId = request.Headers["X-WOPI-CorrelationId"];
                    }
                }
                catch { }
                if (string.IsNullOrEmpty(correlationId))
                {
                    correlationId = "UNKNOWN";
                }
                m_logger.LogMessage($"{message} | CorrelationId: {correlationId}");
            }
        }
        internal Exception LogException(Exception ex)
        {
            if (m_logger == null)
            {
                return null;
            }
            else
            {
                return m_logger.LogException(ex);
            }
        }
    }
}
