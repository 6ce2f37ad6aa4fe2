/*
 * Loads an email file through the CDO and ADODB COM libraries, then copies sender, subject,
 * received time, recipients and plain-text body into read-only properties. The constructor calls
 * ReadMessage once and reads every property from that one message.
 */
using CDO;
using System;
using System.IO;

namespace Obnevio.WebAccess.Common
{
    public class EmlPreview
    {
        private Message ReadMessage(string emlFileName)
        {
            Message msg = new MessageClass();
            ADODB.Stream objStream = new ADODB.StreamClass();
            // Opens an empty stream with no source, so that LoadFromFile can fill it.
            objStream.Open(Type.Missing, ADODB.ConnectModeEnum.adModeUnknown, ADODB.StreamOpenOptionsEnum.adOpenStreamUnspecified, String.Empty, String.Empty);
            objStream.LoadFromFile(emlFileName);
            objStream.Flush();
            // Binds the message to the stream's contents.
            msg.DataSource.OpenObject(objStream, "_Stream");
            msg.DataSource.Save();
            return msg;
        }

        public string From { get; private set; }
        public string Subject { get; private set; }
        public DateTime TimeReceived { get; private set; }
        public string RecipientsDisplayName { get; private set; }
        public string RecipientsCC { get; private set; }
        public string BodyText { get; private set; }

        public EmlPreview(string emlFileName)
        {
            Message msg = ReadMessage(emlFileName);
            this.From = msg.From;
            this.Subject = msg.Subject;
            DateTime receivedTime = msg.ReceivedTime;

            // A received time in 1970 or earlier becomes DateTime.MinValue; later times are
            // converted to UTC.
            if (msg.ReceivedTime.Year > 1970)
            {
                this.TimeReceived = msg.ReceivedTime.ToUniversalTime();
            }
            else
            {
                this.TimeReceived = DateTime.MinValue;
            }
            string to = msg.To;

            // The separator is added only when both parts are present: To "a" and CC "b" give "a,
            // b", and an empty To gives just the CC.
            if (!String.IsNullOrEmpty(to) && !String.IsNullOrEmpty(msg.CC))
            {
                to += ", ";
            }
            to += msg.CC;
            this.RecipientsDisplayName = to;
            // CC is kept here as well, so it appears in both recipient properties.
            this.RecipientsCC = msg.CC;
            this.BodyText = msg.TextBody;
        }
    }
}
