/*
 * Error page that shows the last server error, HTML-encoded, and writes it, with every inner
 * exception, to the console and the Windows event log.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Runtime.Remoting;
using AuditCommon.Settings;

namespace WebAuditConfig
{
    public partial class ErrorPage : System.Web.UI.Page
    {
        /// <summary>
        /// Source name used for event log entries.
        /// </summary>
        private const string EV_APP_NAME = "Obnevio Audit Trail Configuration";

        /// <summary>
        /// GetLastError is null when the page is requested without a pending error, and a fixed
        /// message is shown instead.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Page.Title = (String)GetGlobalResourceObject("Strings", "ERROR_PAGE_TITLE");
            Exception lastError = Server.GetLastError();
            if (lastError != null)
            {
                ReportError(lastError);
            }
            else
            {
                ErrorMessage = (String)GetGlobalResourceObject("Strings", "GET_LAST_ERROR_NULL");
            }
        }

        private void ReportError(Exception e)
        {
            // A RemotingException is treated as the backend service not running, and its message
            // is inserted into SERVICE_NOT_RUNNING.
            if (e as RemotingException != null)
            {
                ErrorMessage = String.Format((String)GetGlobalResourceObject("Strings", "SERVICE_NOT_RUNNING"), e.Message);
            }
            else
            {
                ErrorMessage = e.Message;
            }

            Log(e);
        }

        /// <summary>
        /// Encoding the value makes markup inside an exception message display as text.
        /// </summary>
        private String ErrorMessage
        {
            set
            {
                ErrorMsg.Text = Server.HtmlEncode(value);
                ErrorMsg.Visible = true;
            }
        }

        /// <summary>
        /// Walks the InnerException chain. For an exception with one inner exception, the text is
        /// the outer message and stack trace, then an ERROR_GENERAL_MSG line, then the inner
        /// message and stack trace.
        /// </summary>
        public static void Log(Exception e)
        {
            StringBuilder sb = new StringBuilder("");
            bool isFirst = true;

            for (Exception sourceException = e; sourceException != null; sourceException = sourceException.InnerException)
            {
                if (!isFirst)
                {
                    sb.AppendFormat("{0}:\r\n", lString.localize("ERROR_GENERAL_MSG"));
                }
                isFirst = false;

                sb.AppendFormat("{0} {1}\r\n", sourceException.Message, sourceException.StackTrace);
            }

            string logText = sb.ToString();
            Console.WriteLine(logText);
            try
            {
                // Any exception from writing the event entry is swallowed, so logging cannot fail
                // the error page. The console copy has already been written by then.
                EventLog.WriteEntry(EV_APP_NAME, logText, EventLogEntryType.Error);
            }
            catch (Exception)
            {
                return;
            }
        }
    }

}
