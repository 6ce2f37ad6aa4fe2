using System;
using System.Net.Mail;

namespace Obnevio.WebAccess.Common
{
    /// <summary>Checks on the web app's mail settings.</summary>
    public static class EmailHelper
    {
        /// <summary>
        /// Whether mail can be sent with these settings: a mail server is named and the reply
        /// address is a well-formed e-mail address.
        /// </summary>
        public static bool IsValidMailSetings(string host, string replyEmail)
        {
            if (string.IsNullOrWhiteSpace(host) || string.IsNullOrWhiteSpace(replyEmail))
            {
                return false;
            }
            try
            {
                return new MailAddress(replyEmail).Address == replyEmail.Trim();
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
