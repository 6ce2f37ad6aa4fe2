/*
 * Builds a plain-text summary of an email's sender and recipients. GetDistributionList sorts each
 * recipient into a To, CC or BCC list and formats every person through formatDisplayEntry. It then
 * writes each group under a localized prompt line from StringTable, with the sender first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{

    public static class DistributionList
    {
        /// <summary>
        /// Returns the name followed by the address in brackets, or the name alone when the address
        /// is null or empty. For example, "Ann" and "ann" give "Ann [ann]", while an empty name
        /// with address "x" gives " [x]" with a leading space.
        /// </summary>
        static String formatDisplayEntry(string displayName, string emailAddress)
        {
            if (String.IsNullOrEmpty(displayName))
            {
                displayName = String.Empty;
            }
            if (String.IsNullOrEmpty(emailAddress))
            {
                emailAddress = String.Empty;
            }
            return String.Format("{0}{1}{2}{3}", displayName, String.IsNullOrEmpty(emailAddress) ? "" : " [", emailAddress, String.IsNullOrEmpty(emailAddress) ? "" : "]");
        }
        public static string GetDistributionList(IEmail email)
        {
            StringBuilder sb = new StringBuilder();

            List<String> toRecipients = new List<String>();
            List<String> ccRecipients = new List<String>();
            List<String> bccRecipients = new List<String>();

            foreach (var recipient in email.Recipients)
            {
                List<String> curList = null;
                // Recipients of type Unknown are written under the BCC prompt.
                switch (recipient.Type)
                {
                    case RecipientType.To:
                        curList = toRecipients;
                        break;
                    case RecipientType.CC:
                        curList = ccRecipients;
                        break;
                    case RecipientType.Unknown:
                        curList = bccRecipients;
                        break;
                }
                curList.Add(formatDisplayEntry(recipient.DisplayName, recipient.Email));
            }
            sb.AppendLine(StringTable.GetString("FROM_PROMPT"));
            sb.AppendLine(formatDisplayEntry(email.From, email.FromEmail));
            sb.AppendLine(StringTable.GetString("TO_PROMPT"));
            // Names are joined with a bare comma and no space. An empty group still writes an
            // empty line after its prompt.
            sb.AppendLine(String.Join(",", toRecipients.ToArray()));
            sb.AppendLine(StringTable.GetString("CC_PROMPT"));
            sb.AppendLine(String.Join(",", ccRecipients.ToArray()));
            sb.AppendLine(StringTable.GetString("BCC_PROMPT"));
            sb.AppendLine(String.Join(",", bccRecipients.ToArray()));
            return sb.ToString();
        }
    }
}
