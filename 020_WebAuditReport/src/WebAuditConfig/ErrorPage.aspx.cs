/*
 * Shows the last server error on a page and records it. Page_Load takes the pending error from the
 * server, and ReportError picks the text to show and then calls Log. The ErrorMessage setter
 * removes repeated lines, HTML-encodes the rest and makes the literal visible. Log joins the whole
 * inner-exception chain into one text and writes it to the console and the event log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebAuditConfig
{
    public partial class ErrorPage : System.Web.UI.Page
    {
        /// <summary>
        /// Event log source name passed to EventLog.WriteEntry in Log.
        /// </summary>
        private const string EV_APP_NAME = "Obnevio Audit Trail Reporting";

        protected Literal ErrorMsg;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.Page.Title = "Error";
            //retrieves the exception
            Exception ex = Server.GetLastError();
            if (ex != null)
            {
                ReportError(ex);
            }
            else
            {
                // With no pending error, the localized "no last error" text is shown and nothing
                // is logged.
                ErrorMessage = Resources.LocalizeStrings.GET_LAST_ERROR_NULL;
            }
        }

        private void ReportError(Exception e)
        {
            // Remoting failures show the localized service-not-running text, with the exception
            // message filled into its placeholder.
            if (e is System.Runtime.Remoting.RemotingException)
            {
                ErrorMessage = String.Format(Resources.LocalizeStrings.SERVICE_NOT_RUNNING, e.Message);
            }
            else
            {
                ErrorMessage = e.Message;
            }
            Log(e);
        }

        private String ErrorMessage
        {
            set
            {
                // Making Sure We Only Dups Error Messages once.
                ErrorMsg.Text = Server.HtmlEncode(DeDuplicate(value));
                ErrorMsg.Visible = true;
            }
        }

        private static string DeDuplicate(string msg)
        {
            // Keeps the first copy of each line in its original order. Splitting on '\r' and '\n'
            // separately leaves empty entries between "\r\n" pairs, and only one of them survives.
            // For example, "a\r\nb\r\na" splits into a, "", b, "", a and comes back as
            // "a\r\n\r\nb".
            var distinctLines = new List<string>();
            string[] lines = msg.Split(new char[] { '\r', '\n' });
            foreach (var s in lines)
            {
                if (!distinctLines.Contains(s))
                {
                    distinctLines.Add(s);
                }
            }
            return String.Join("\r\n", distinctLines.ToArray());
        }

        public static void Log(Exception e)
        {
            StringBuilder sb = new StringBuilder("");
            bool isFirstException = true;
            // Starts with the outermost exception; each inner exception is prefixed with "This was
            // caused by:", so the text reads from effect to cause.
            for (Exception i = e; i != null; i = i.InnerException)
            {
                if (!isFirstException)
                {
                    //only repeat this comment if we are looking at an inner exception
                    sb.Append("This was caused by:\r\n");
                }
                isFirstException = false;
                sb.AppendFormat("{0} {1}\r\n", i.Message, i.StackTrace);
            }

            string msg = sb.ToString();

            Console.WriteLine(msg);
            // A failed event-log write is swallowed, so logging an error never raises a second
            // exception from here.
            try
            {
                System.Diagnostics.EventLog.WriteEntry(EV_APP_NAME, msg, System.Diagnostics.EventLogEntryType.Error);
            }
            catch (Exception)
            {
                //no-op; we tried to log an error, but perhaps no logs are available for us.
            }
        }
    }
}
